/*
 * A dialog that edits the combination-function settings: the calculation, result unit and
 * resolution, and it also shows a summary row for each of the CH-A and CH-B channels. The
 * constructor loads the current values from CombinationFuncProfile, and the channel rows from the
 * object in Electricity.Entity. Tapping a row opens a sub-dialog. On OK, the row's tap handler
 * stores the choice in a local field through a property setter, and the setter also puts the value
 * into the row's tail text. Nothing reaches CombinationFuncProfile until the toolbar's bottom
 * button runs OnOk_Click, which writes the fields back and returns OK to the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelreFen.Application.Core;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Parameters;
using DRADETO.Core.Module;


namespace DRADETO.UI.Base.Main.ElectricSettings
{
    public class SetCombinationFuncForm : Windows.Forms.ucForm
    {
        #region Template Codes
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Control of Definitions
        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.UI.Components.ucToolBar toolBar;
        private Windows.Forms.ucListItem liFuncInfo;
        private Windows.Forms.ucListItem liCHAInfo;
        private Windows.Forms.ucListItem liCHBInfo;
        private Windows.Forms.ucListItem liCombineUnit;
        private Windows.Forms.ucListItem liCombineDecimals;
        #endregion


        #region private fields
        /// <summary>
        /// Index into CombinationFuncProfile.Functions for the chosen calculation. It comes from
        /// the profile at construction or from CalculationSelectForm, and OnOk_Click writes it
        /// back.
        /// </summary>
        private int selectIndex                                              = 0;
        private string function                                              = string.Empty;
        private string unitName                                              = string.Empty;
        /// <summary>
        /// Count of decimal places, from 0 to 3 when set by the resolution dialog. The row shows it
        /// as a step size instead of a count.
        /// </summary>
        private int decimals;
        /// <summary>
        /// Source of the CH-A and CH-B channels whose parameters fill the two channel rows.
        /// </summary>
        private Electricity electricity                                      = Electricity.Entity;
        /// <summary>
        /// The order here must match the name list built in btn_Click, because the radio list's
        /// SelectedIndex is used directly as an index. For example, picking the second name (F)
        /// gives TUnitIds[1], which is TemperatureUnit.F.Id.
        /// </summary>
        private List<int> TUnitIds                                           = new List<int>(new int[] { TemperatureUnit.C.Id, TemperatureUnit.F.Id, TemperatureUnit.K.Id });
        /// <summary>
        /// Kept in the same order as the electric names in btn_Click, so SelectedIndex 3 (V) maps
        /// to ElectricUnit.V.Id.
        /// </summary>
        private List<int> EUnitIds                                           = new List<int>(new int[] { ElectricUnit.mA.Id, ElectricUnit.mV.Id, ElectricUnit.ohm.Id, ElectricUnit.V.Id }); 
        #endregion

        #region public properties
        public string Title
        {
            get
            {
                return titleBar.Title;
            }

            set
            {
                titleBar.Title = value;
            }
        }

        public string Function
        {
            get
            {
                return function;
            }

            // Every assignment also updates the calculation row, so the field and the display stay
            // in step.
            set
            {
                function = value;
                liFuncInfo.TailText = value;
            }
        }

        public string UnitName
        {
            get
            {
                return unitName;
            }

            // Updates the unit row's tail text along with the field.
            set
            {
                unitName = value;
                liCombineUnit.TailText = value;
            }
        }

        public int Decimals
        {
            get
            {
                return decimals;
            }

            // The row shows the resolution as 10 to the power of minus decimals. For example, 2
            // gives Math.Pow(10, -2), which is shown as 0.01, and 0 gives 1.
            set
            {
                decimals = value;
                liCombineDecimals.TailText = Math.Pow(10, -1 * value).ToString();
            }
        }
        #endregion

        #region InitializeComponent
        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar  = new DRADETO.UI.Components.ucToolBar();
            this.liFuncInfo                                 = new DRADETO.Windows.Forms.ucListItem();
            this.liCHAInfo                                  = new DRADETO.Windows.Forms.ucListItem();
            this.liCHBInfo                                  = new DRADETO.Windows.Forms.ucListItem();
            this.liCombineUnit                              = new DRADETO.Windows.Forms.ucListItem();
            this.liCombineDecimals                          = new DRADETO.Windows.Forms.ucListItem();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image                     = null;
            this.titleBar.LocalizableTitleKeyword   = string.Empty;
            this.titleBar.Location                  = new Point(0, 0);
            this.titleBar.Name                      = "titleBar";
            this.titleBar.TabIndex                  = 0;
            this.titleBar.Title                     = "";
            // 
            // toolBar
            // 
            this.toolBar.Dock                       = DockStyle.Right;
            this.toolBar.ForeColor                  = Color.FromArgb(150, 150, 150);
            this.toolBar.Location                   = new Point(540, 0);
            this.toolBar.Name                       = "toolBar";
            this.toolBar.Size                       = new Size(100, 480);
            this.toolBar.TabIndex                   = 1;
            // 
            //  liFuncInfo
            //
            this.liFuncInfo.HeadText                = "Calculation";
            this.liFuncInfo.LocalizableHeadTextKeyword = "DRADETO_ElectricSettings_Calculation";
            this.liFuncInfo.Location                = new Point(5, 55);
            this.liFuncInfo.Name                    = "liFuncInfo";
            this.liFuncInfo.Size                    = new Size(530, 75);
            this.liFuncInfo.TabIndex                = 2;
            this.liFuncInfo.Text                    = "ucListItem1";
            this.liFuncInfo.Tapped                  += new EventHandler(liFuncInfo_Click); 
            // 
            //  liCHAInfo
            //
            this.liCHAInfo.HeadText                 = "CH-A";
            this.liCHAInfo.LocalizableHeadTextKeyword = string.Empty;
            this.liCHAInfo.Location                 = new Point(5, 240);
            this.liCHAInfo.Name                     = "liCHAInfo";
            this.liCHAInfo.Size                     = new Size(530, 55);
            this.liCHAInfo.TabIndex                 = 3;
            this.liCHAInfo.Text                     = "ucListItem1";
            this.liCHAInfo.Tapped                   += new EventHandler(liCHAInfo_Click);
            // 
            //  liCHBInfo
            //
            this.liCHBInfo.HeadText                 = "CH-B";
            this.liCHBInfo.LocalizableHeadTextKeyword = string.Empty;
            this.liCHBInfo.Location                 = new Point(5, 295);
            this.liCHBInfo.Name                     = "liCHBInfo";
            this.liCHBInfo.Size                     = new Size(530, 55);
            this.liCHBInfo.TabIndex                 = 4;
            this.liCHBInfo.Text                     = "ucListItem1";
            this.liCHBInfo.Tapped                   += new EventHandler(liCHBInfo_Click);
            // 
            //  liCombineUnit
            //
            this.liCombineUnit.HeadText                 = "Unit";
            this.liCombineUnit.LocalizableHeadTextKeyword = "DRADETO_Unit";
            this.liCombineUnit.Location                 = new Point(5, 130);
            this.liCombineUnit.Name                     = "liCombineUnit";
            this.liCombineUnit.Size                     = new Size(530, 55);
            this.liCombineUnit.TabIndex                 = 5;
            this.liCombineUnit.Text                     = "ucListItem1";
            this.liCombineUnit.Tapped                   += new EventHandler(liCombineUnit_Click);
            // 
            //  liCombineDecimals
            //
            this.liCombineDecimals.HeadText                 = "Resolution";
            this.liCombineDecimals.LocalizableHeadTextKeyword = "DRADETO_Resolution";
            this.liCombineDecimals.Location                 = new Point(5, 185);
            this.liCombineDecimals.Name                     = "liCombineDecimals";
            this.liCombineDecimals.Size                     = new Size(530, 55);
            this.liCombineDecimals.TabIndex                 = 6;
            this.liCombineDecimals.Text                     = "ucListItem1";
            this.liCombineDecimals.Tapped                   += new EventHandler(liCombineDecimals_Click);
            // 
            // SetCombinationFuncForm
            // 
            this.AutoScaleDimensions                = new SizeF(96F, 96F);
            this.AutoScaleMode                      = AutoScaleMode.Dpi;
            this.AutoScroll                         = true;
            this.ClientSize                         = new System.Drawing.Size(640, 480);
            this.Controls.Add(liCombineDecimals);
            this.Controls.Add(liCombineUnit);
            this.Controls.Add(liCHBInfo);
            this.Controls.Add(liCHAInfo);
            this.Controls.Add(liFuncInfo);
            this.Controls.Add(toolBar);
            this.Controls.Add(titleBar);
            this.FormBorderStyle                    = FormBorderStyle.None;
            this.Name                               = "SetCombinationFuncForm";
            this.Text                               = "SetCombinationFuncForm";
            this.ResumeLayout(false);

        }
        #endregion

        #region construct
        public SetCombinationFuncForm()
        {
            InitializeComponent();
            #region
            this.SuspendLayout();
            // The bottom button is given no dialog result of its own, so the form gets its result
            // only when OnOk_Click sets OK after the values are copied back.
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += OnOk_Click;
            this.Title = DRADETO.Resources.StringsManager.GetString("DRADETO_ElectricSettings_CombinationFunc");
            // The channel rows are filled from the live channel state. The last argument selects
            // the CH-A row (true) or the CH-B row (false).
            SetChannelInfo(this.electricity.CHA, this.electricity.CHA.ChannelParams , true);
            SetChannelInfo(this.electricity.CHB, this.electricity.CHB.ChannelParams, false);
            this.UnitName = CombinationFuncProfile.Unit;
            this.Decimals = CombinationFuncProfile.Decimals;
            // The profile's SelectIndex must be a valid index into Functions, or this lookup
            // throws.
            this.Function = CombinationFuncProfile.Functions[CombinationFuncProfile.SelectIndex];
            this.selectIndex = CombinationFuncProfile.SelectIndex;
            this.ResumeLayout(false);
            #endregion
        }
        #endregion

        #region event handles

        private void OnOk_Click(object sender, EventArgs e)
        {
            CombinationFuncProfile.SelectIndex = this.selectIndex;
            // The function text is stored back only for indices above 3, so entries 0 to 3 of
            // Functions are never overwritten here. For example, with selectIndex 5, Functions[5]
            // receives the current Function, while with selectIndex 2 only SelectIndex changes.
            if (this.selectIndex > 3)
            {
                CombinationFuncProfile.Functions[this.selectIndex] = this.Function;
            }
            CombinationFuncProfile.Decimals = this.Decimals;
            CombinationFuncProfile.Unit = this.UnitName;
            // Setting the form's result ends the modal dialog with OK for whoever showed it.
            this.DialogResult = DialogResult.OK;
        }

        private void SetChannelInfo(ElectricalChannel channel, ElectricChannelParams channelParams , bool isCHAGroup)
        {
            string upInfo, lowerInfo;
            // GetChannelInfo fills two strings. The upper one goes to the row's additional tail
            // text and the lower one to its main tail text.
            GetChannelInfo(channel, channelParams, out upInfo, out lowerInfo);
            if (isCHAGroup)
            {
                this.liCHAInfo.TailAdditionalText = upInfo;
                this.liCHAInfo.TailText = lowerInfo;
            }
            else
            {
                this.liCHBInfo.TailAdditionalText = upInfo;
                this.liCHBInfo.TailText = lowerInfo;
            }
        }

        /// <summary>
        /// Chooses the text by the parameter type. RTD parameters give "sensor,wire" as the lower
        /// text with no upper text. TC parameters give the sensor name as the upper text and the
        /// CJC description as the lower text. Any other type gives only the channel's RangeText as
        /// the lower text. Both outputs start empty, so an unmatched branch leaves the upper text
        /// empty.
        /// </summary>
        private static void GetChannelInfo(ElectricalChannel channel, ElectricChannelParams channelParams, out string upInfo, out string lowerInfo)
        {
            upInfo = string.Empty;
            lowerInfo = string.Empty;
            if (channelParams is RTDParams)
            {
                RTDParams rtdParam = channelParams as RTDParams;
                lowerInfo = string.Format("{0},{1}", rtdParam.SensorName, rtdParam.Wire);
            }
            else if (channelParams is TCParams)
            {
                TCParams tcc = channelParams as TCParams;
                upInfo = tcc.SensorName;
                lowerInfo = GetCJCInfo(tcc, channel.Unit);
            }
            else
            {
                lowerInfo = channel.RangeText;
            }
        }

        private static string GetCJCInfo(TCParams tcc, Unit unit)
        {
            // The auto text is the default, and only CJCType.Fixed replaces it.
            string cjcs = DRADETO.Resources.StringsManager.GetString("DRADETO_Sensor_TCAuto");
            string result;
            switch (tcc.CJCType)
            {
                case CJCType.Fixed:
                    cjcs = DRADETO.Resources.StringsManager.GetString("DRADETO_Sensor_TCFixed");
                    break;
                default:
                    break;
            }
            // For Fixed, the result is the fixed text, a space, then FixedCelsius followed
            // directly by unit.Name. For example, 25 gives "<fixed text> 25" plus the unit name.
            // Every other CJC type gives the auto text followed by a trailing space, because both
            // placeholders are empty.
            result = string.Format("{0} {1}{2}", cjcs,
                tcc.CJCType == CJCType.Fixed ? tcc.FixedCelsius.ToString() : string.Empty,
                tcc.CJCType == CJCType.Fixed ? unit.Name : string.Empty );
            return result;
        }

        private void liCHAInfo_Click(object sender, EventArgs e)
        {
            // The selection form gets true for CH-A. If it returns OK, the row is re-read from
            // electricity.CHA so that it shows the channel's new parameters.
            using (Main.ChannelChange.ChannelSelectForm selectForm = new ChannelChange.ChannelSelectForm(true))
            {
                if (selectForm.ShowDialog() == DialogResult.OK)
                {
                    SelreFen.OS.UIHelper.UIThread(this, () =>
                    {
                        // The refresh runs through UIHelper.UIThread with this form as the target.
                        this.SetChannelInfo(this.electricity.CHA, this.electricity.CHA.ChannelParams, true);
                    });
                }
            }
        }

        private void liCHBInfo_Click(object sender, EventArgs e)
        {
            // Same as the CH-A handler, but false selects CH-B and the CH-B row is refreshed.
            using (Main.ChannelChange.ChannelSelectForm selectForm = new ChannelChange.ChannelSelectForm(false))
            {
                if (selectForm.ShowDialog() == DialogResult.OK)
                {
                    SelreFen.OS.UIHelper.UIThread(this, () =>
                    {
                        this.SetChannelInfo(this.electricity.CHB, this.electricity.CHB.ChannelParams, false);
                    });
                }
            }
        }


        private void liFuncInfo_Click(object sender, EventArgs e)
        {
            // The dialog is seeded with the current function. On OK, both the function text and
            // its index are taken, so that selectIndex matches the text OnOk_Click may store.
            using (CalculationSelectForm calculationForm = new CalculationSelectForm(this.Function))
            {
                calculationForm.Title = liFuncInfo.HeadText;
                if (calculationForm.ShowDialog() == DialogResult.OK)
                {
                    this.Function = calculationForm.Function;
                    liFuncInfo.TailText = calculationForm.Function;
                    this.selectIndex = calculationForm.SelectIndex;
                }
            }
        }


        private void liCombineUnit_Click(object sender, EventArgs e)
        {
            // A keypad for free text, with two extra buttons added at its right edge. Tag 0 opens
            // the temperature units and Tag 1 the electric units, and btn_Click branches on that
            // tag.
            DRADETO.UI.Components.KeypadBox keypadBox = new DRADETO.UI.Components.KeypadBox();
            for (int i = 0; i < 2; i++)
            {
                Windows.Forms.ucToolButton toolButton = new Windows.Forms.ucToolButton();
                toolButton.Parent                     = keypadBox;
                toolButton.IsDownBorder               = true;
                // The buttons are stacked 62 pixels apart, so they land at y 85 and y 147.
                toolButton.Location                   = new Point(543, 85 + i * 62);             
                toolButton.Size                       = new Size(88, 60);
                toolButton.AutoAdjustmentFont         = true;
                toolButton.Font                       = new Font("Lucida Sans Unicode", 14F,FontStyle.Bold );
                toolButton.Tapped                     += new EventHandler(btn_Click);
                toolButton.Tag                        = i;
                toolButton.TransParent                = true;
                toolButton.BringToFront();
                if (i == 0)
                    toolButton.Text = DRADETO.Resources.StringsManager.GetString("DRADETO_ElectricSettings_Scale_TemperatureUnits");
                else
                    toolButton.Text = DRADETO.Resources.StringsManager.GetString("DRADETO_ElectricSettings_Scale_ElectricUnits");
            }
            keypadBox.PadText = this.UnitName;
            keypadBox.MaxLength = 10;
            keypadBox.Title = DRADETO.Resources.StringsManager.GetString("DRADETO_ElectricSettings_Scale_EditUnit");
            if (keypadBox.ShowDialog() == DialogResult.OK)
            {
                // An OK with empty text keeps the previous unit.
                if (string.IsNullOrEmpty(keypadBox.PadText))
                {
                    return;
                }
                else
                {
                    this.UnitName = keypadBox.PadText;
                }
            }
            keypadBox.Dispose();
        }

        /// <summary>
        /// Handles the keypad's extra buttons. The sender's Tag selects the unit list. Once a unit
        /// is chosen, its name is written into the parent keypad's PadText and the keypad is closed
        /// with OK, so liCombineUnit_Click takes that name as the new unit.
        /// </summary>
        void btn_Click(object sender, EventArgs e)
        {
            if ((int)(sender as Windows.Forms.ucToolButton).Tag == 0)
            {
                string title = DRADETO.Resources.StringsManager.GetString("DRADETO_ElectricSettings_Scale_TemperatureUnits");
                using (Components.RadioListForm radioListForm = new Components.RadioListForm(title, new string[] { TemperatureUnit.C.Name, TemperatureUnit.F.Name, TemperatureUnit.K.Name }))
                {
                    if (radioListForm.ShowDialog() == DialogResult.OK)
                    {
                        ((sender as Windows.Forms.ucToolButton).Parent as DRADETO.UI.Components.KeypadBox).PadText = ((TemperatureUnit)Units.GetUnitById(TUnitIds[radioListForm.SelectedIndex])).Name;
                        ((sender as DRADETO.Windows.Forms.ucToolButton).Parent as DRADETO.Windows.Forms.ucForm).DialogResult = DialogResult.OK;
                    }
                }
            }
            else
            {
                string title = DRADETO.Resources.StringsManager.GetString("DRADETO_ElectricSettings_Scale_ElectricUnits");
                using (Components.RadioListForm radioListForm = new Components.RadioListForm(title, new string[] { ElectricUnit.mA.Name, ElectricUnit.mV.Name, ElectricUnit.ohm.Name, ElectricUnit.V.Name }))
                {
                    if (radioListForm.ShowDialog() == DialogResult.OK)
                    {
                        ((sender as Windows.Forms.ucToolButton).Parent as DRADETO.UI.Components.KeypadBox).PadText = ((ElectricUnit)Units.GetUnitById(EUnitIds[radioListForm.SelectedIndex])).Name;
                        ((sender as DRADETO.Windows.Forms.ucToolButton).Parent as DRADETO.Windows.Forms.ucForm).DialogResult = DialogResult.OK;
                    }
                }
            }
        }

        private void liCombineDecimals_Click(object sender, EventArgs e)
        {
            // The option index equals the number of decimals, so the current Decimals value marks
            // the preselected option. For example, picking "0.001" (index 3) sets Decimals to 3.
            using (Components.RadioListForm selectForm = new Components.RadioListForm(this.liCombineDecimals.HeadText, new string[] { "1", "0.1", "0.01", "0.001" }, this.Decimals,false))
            {
                if (selectForm.ShowDialog() == DialogResult.OK)
                {
                    this.Decimals = selectForm.SelectedIndex;
                    this.liCombineDecimals.TailText = Math.Pow(10, -1 * selectForm.SelectedIndex).ToString();
                }
            }
        }
        #endregion
    }
}
