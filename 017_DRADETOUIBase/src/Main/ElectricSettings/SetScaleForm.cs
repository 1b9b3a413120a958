/*
 * Shows a modal page that edits a ScaleProfile for one electrical channel: the measured range, the
 * scaled range with its unit, the display resolution and the transfer function. The caller builds
 * the form with the channel and then assigns TScaleConfig, whose setter fills the four rows. Every
 * tap handler reads and writes that same profile, so it must be assigned before any row is tapped.
 * Each row opens a picker dialog and, only on an accepted result, rounds the new values, stores
 * them in the profile and refreshes the row text. Picking the scale unit opens further dialogs,
 * which reach back to the range box through Tag properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Windows.Forms;
using DRADETO.Module.Electric;
using DRADETO.UI.Components;
using DRADETO.Core.Module;
using DRADETO.Resources;
using DRADETO.Windows;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.OS;

namespace DRADETO.UI.Base.Main.ElectricSettings
{
    public class SetScaleForm : DRADETO.Windows.Forms.ucForm
    {
        private System.ComponentModel.IContainer components = null;
        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.UI.Components.ucToolBar toolBar;
        private ucListItem liMeasureRange;
        private ucListItem liScaleRange;
        private ucListItem liTransferFunction;
        private ucListItem liResolution;
        /// <summary>
        /// Channel whose limits, decimals and unit bound the measured range; it is read by the
        /// TScaleConfig setter and by the measure-range handler.
        /// </summary>
        private ElectricalChannel _channel = null;
        /// <summary>
        /// Unit list
        /// </summary>
        private List<TemperatureUnit> TUnits = new List<TemperatureUnit>(new TemperatureUnit[] { TemperatureUnit.C, TemperatureUnit.F, TemperatureUnit.K });
        /// <summary>
        /// Ids of the electric units in the same order as the names offered in btn_Click, so a
        /// picked index maps straight to an id; TUnits above likewise follows the C, F, K order of
        /// the options in OnUnit_Click.
        /// </summary>
        private List<int> EUnitIds = new List<int>(new int[] { ElectricUnit.mA.Id, ElectricUnit.mV.Id, ElectricUnit.ohm.Id, ElectricUnit.V.Id });

        protected override void Dispose(bool disposing)
        {
            // Releases the designer container only when disposing, then lets the base form release
            // its controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Rows are stacked 55 pixels apart starting at y=55 below the title bar, in the order
        /// measure range, scale range, resolution, transfer function, which the TabIndex values
        /// follow; the tool bar is docked to the right 100 pixels of the 640x480 client area.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.liMeasureRange = new DRADETO.Windows.Forms.ucListItem();
            this.liScaleRange = new DRADETO.Windows.Forms.ucListItem();
            this.liTransferFunction = new DRADETO.Windows.Forms.ucListItem();
            this.liResolution = new DRADETO.Windows.Forms.ucListItem();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(100, 480);
            this.toolBar.TabIndex = 1;
            // 
            // liMeasureRange
            // 
            this.liMeasureRange.HeadText = "Measure Range";
            this.liMeasureRange.LocalizableHeadTextKeyword = "DRADETO_ElectricSettings_Scale_MeasureRange";
            this.liMeasureRange.Location = new System.Drawing.Point(5, 55);
            this.liMeasureRange.Name = "liMeasureRange";
            this.liMeasureRange.Size = new System.Drawing.Size(530, 55);
            this.liMeasureRange.TabIndex = 2;
            this.liMeasureRange.Text = "ucListItem1";
            this.liMeasureRange.Tapped += new System.EventHandler(this.liMeasureRange_Click);
            // 
            // liScaleRange
            // 
            this.liScaleRange.HeadText = "Scale Range";
            this.liScaleRange.LocalizableHeadTextKeyword = "DRADETO_ElectricSettings_Scale_ScaleRange";
            this.liScaleRange.Location = new System.Drawing.Point(5, 110);
            this.liScaleRange.Name = "liScaleRange";
            this.liScaleRange.Size = new System.Drawing.Size(530, 55);
            this.liScaleRange.TabIndex = 3;
            this.liScaleRange.Text = "ucListItem1";
            this.liScaleRange.Tapped += new System.EventHandler(this.liScaleRange_Click);
            // 
            // liTransferFunction
            // 
            this.liTransferFunction.HeadText = "Transfer Function";
            this.liTransferFunction.LocalizableHeadTextKeyword = "DRADETO_Xfunc_Transfer_Function";
            this.liTransferFunction.Location = new System.Drawing.Point(5, 220);
            this.liTransferFunction.Name = "liTransferFunction";
            this.liTransferFunction.Size = new System.Drawing.Size(530, 55);
            this.liTransferFunction.TabIndex = 5;
            this.liTransferFunction.Text = "ucListItem1";
            this.liTransferFunction.Tapped += new System.EventHandler(this.liTransferFunction_Click);
            // 
            // liResolution
            // 
            this.liResolution.HeadText = "Resolution";
            this.liResolution.LocalizableHeadTextKeyword = "DRADETO_Resolution";
            this.liResolution.Location = new System.Drawing.Point(5, 165);
            this.liResolution.Name = "liResolution";
            this.liResolution.Size = new System.Drawing.Size(530, 55);
            this.liResolution.TabIndex = 4;
            this.liResolution.Text = "ucListItem1";
            this.liResolution.Tapped += new System.EventHandler(this.liResolution_Click);
            // 
            // SetScaleForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liTransferFunction);
            this.Controls.Add(this.liResolution);
            this.Controls.Add(this.liScaleRange);
            this.Controls.Add(this.liMeasureRange);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SetScaleForm";
            this.Text = "SetScaleForm";
            this.ResumeLayout(false);

        }

        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }
        private ScaleProfile tScaleConfig = null;
        public ScaleProfile TScaleConfig
        {
            get { return tScaleConfig; }
            set
            {
                // The profile is stored even when it is null, but the rows are refreshed only for
                // a non-null value, through UIHelper.UIThread for this form. Resolution shows ten
                // to the power of minus ScaleDecimals, so 2 decimals displays 0.01, and
                // TransferFunc 0 means linear while any other value means square root.
                tScaleConfig = value;
                if (value != null)
                {
                    UIHelper.UIThread(this, delegate
                    {
                        liResolution.TailText = Math.Pow(10, -1 * value.ScaleDecimals).ToString();
                        liMeasureRange.TailText = string.Format("({0} ~ {1}) {2}", value.ChannelLrv, value.ChannelUrv, _channel.Unit.Name);
                        liScaleRange.TailText = string.Format("({0} ~ {1}) {2}", value.ScaleLrv, value.ScaleUrv, value.ScaleUnit);
                        liTransferFunction.TailText = value.TransferFunc == 0 ? StringsManager.GetString("DRADETO_Xfunc_Linear") : StringsManager.GetString("DRADETO_Xfunc_SquareRoot");
                    });
                }
            }
        }
       

        /// <summary>
        /// InitializeComponent builds the rows first; they stay empty until TScaleConfig is
        /// assigned.
        /// </summary>
        public SetScaleForm(ElectricalChannel channel)
        {
            InitializeComponent();          
            _channel = channel;
        }

        /// <summary>
        /// 分辨率选择弹出窗口（1，0.1，0.01，0.001)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void liResolution_Click(object sender, EventArgs e)
        {
            // The picker's index doubles as the decimal count: options 1, 0.1, 0.01 and 0.001 are
            // indexes 0 to 3, and the current ScaleDecimals preselects one.
            using (DRADETO.UI.Components.RadioListForm f = new RadioListForm(liResolution.HeadText, new string[] { "1", "0.1", "0.01", "0.001" }, tScaleConfig.ScaleDecimals, false))
            {
                if (f.ShowDialog() == DialogResult.OK)
                {
                    tScaleConfig.ScaleDecimals = f.SelectedIndex;
                    liResolution.TailText = Math.Pow(10, -1 * f.SelectedIndex).ToString();
                    // Existing scale bounds are rounded to the new precision so they match the
                    // shown resolution; moving to index 2 turns 3.14159 into 3.14, and going back
                    // to more decimals does not restore the dropped digits.
                    tScaleConfig.ScaleLrv = Math.Round(tScaleConfig.ScaleLrv, tScaleConfig.ScaleDecimals);
                    tScaleConfig.ScaleUrv = Math.Round(tScaleConfig.ScaleUrv, tScaleConfig.ScaleDecimals);
                    liScaleRange.TailText = string.Format("({0} ~ {1}) {2}", TextConverter.Format(tScaleConfig.ScaleLrv, tScaleConfig.ScaleDecimals, false), TextConverter.Format(tScaleConfig.ScaleUrv, tScaleConfig.ScaleDecimals, false), tScaleConfig.ScaleUnit);
                }
            }
        }

        /// <summary>
        /// 变送函数选择弹出窗口（线性， 平方根）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void liTransferFunction_Click(object sender, EventArgs e)
        {
            using (DRADETO.UI.Components.RadioListForm f = new RadioListForm(liTransferFunction.HeadText, new string[] { StringsManager.GetString("DRADETO_Xfunc_Linear"), StringsManager.GetString("DRADETO_Xfunc_SquareRoot") }, tScaleConfig.TransferFunc, false))
            {
                if (f.ShowDialog() == DialogResult.OK)
                {
                    // Index 0 is linear and any other index is square root, the same rule the
                    // TScaleConfig setter uses for the row text.
                    tScaleConfig.TransferFunc = f.SelectedIndex;
                    liTransferFunction.TailText = f.SelectedIndex == 0 ? StringsManager.GetString("DRADETO_Xfunc_Linear") : StringsManager.GetString("DRADETO_Xfunc_SquareRoot");
                }
            }
        }

        /// <summary>
        /// 测量电气值选择弹出窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void liMeasureRange_Click(object sender, EventArgs e)
        {
            using (NumericRangeBox f = new NumericRangeBox())
            {
                f.Title = liMeasureRange.HeadText;
                // The box is limited to the channel's own LRV to URV and starts from the profile's
                // current channel bounds; accepted values are rounded to the channel's decimals
                // before they are stored.
                f.LowLimit = _channel.LRV;
                f.HighLimit = _channel.URV;
                f.Unit = _channel.Unit;
                f.Message = string.Format("({0} ~ {1}) {2}", TextConverter.Format(_channel.LRV, _channel.Decimals), TextConverter.Format(_channel.URV, _channel.Decimals), _channel.Unit.Name);
                f.Lower = tScaleConfig.ChannelLrv;
                f.Upper = tScaleConfig.ChannelUrv;
                f.Decimals = _channel.Decimals;

                if (f.ShowDialog() == DialogResult.OK)
                {
                    tScaleConfig.ChannelLrv = Math.Round(f.Lower, _channel.Decimals);
                    tScaleConfig.ChannelUrv = Math.Round(f.Upper, _channel.Decimals);
                    liMeasureRange.TailText = string.Format("({0} ~ {1}) {2}", TextConverter.Format(tScaleConfig.ChannelLrv, _channel.Decimals, false), TextConverter.Format(tScaleConfig.ChannelUrv, _channel.Decimals, false), _channel.UnitName);
                }
            }
        }
        #region Temp Units
        private void liScaleRange_Click(object sender, EventArgs e)
        {
            using (NumericRangeBox f = new NumericRangeBox())
            {
                f.Title = liScaleRange.HeadText;
                // Scale bounds are not tied to the channel, only to a fixed window of -999999 to
                // 999999, and the unit starts as a free-text unit built from the stored unit name.
                f.LowLimit = -999999;
                f.HighLimit = 999999;
                f.Unit = new TextualUnit(tScaleConfig.ScaleUnit);
                // Tapping the unit inside the range box runs OnUnit_Click, which can replace
                // f.Unit while the box is open; the name of the unit present on acceptance is what
                // gets stored.
                f.UnitClickHandle += new NumericRangeBoxUnitHandler(OnUnit_Click);
                f.Message = string.Format("({0} ~ {1})", -999999, 999999);
                f.Lower = tScaleConfig.ScaleLrv;
                f.Upper = tScaleConfig.ScaleUrv;
                f.Decimals = tScaleConfig.ScaleDecimals;

                switch (f.ShowDialog())
                {
                    // Both OK and Yes commit the range and unit; any other result leaves the
                    // profile untouched.
                    case DialogResult.OK:
                    case DialogResult.Yes:
                        tScaleConfig.ScaleLrv = Math.Round(f.Lower, tScaleConfig.ScaleDecimals);
                        tScaleConfig.ScaleUrv = Math.Round(f.Upper, tScaleConfig.ScaleDecimals);
                        tScaleConfig.ScaleUnit = f.Unit.Name;
                        liScaleRange.TailText = string.Format("({0} ~ {1}) {2}", TextConverter.Format(tScaleConfig.ScaleLrv, tScaleConfig.ScaleDecimals, false), TextConverter.Format(tScaleConfig.ScaleUrv, tScaleConfig.ScaleDecimals, false), tScaleConfig.ScaleUnit);
                        break;
                    default:

                        break;
                }
            }
        }

        private void OnUnit_Click(NumericRangeBox rangeBox, ucButton btnUnit, Unit unit)
        {
            string headText = StringsManager.GetString("DRADETO_ElectricSettings_Scale_TemperatureUnits");//温度单位
            string[] options = new string[] { TemperatureUnit.C.Name, TemperatureUnit.F.Name, TemperatureUnit.K.Name };
            // Preselects the matching entry when the current unit is a TemperatureUnit, otherwise
            // the first one.
            using (RadioListForm radioListForm = new RadioListForm(headText, options, unit is TemperatureUnit ? TUnits.IndexOf(unit as TemperatureUnit) : 0, false))
            {
                // The range box is kept in Tag so that btn_Click, which only receives the button,
                // can reach it through the button's parent form.
                radioListForm.Tag = rangeBox;
                for (int n = 0; n < 2; n++)
                {
                    ucToolButton btn = new ucToolButton();
                    btn.Parent = radioListForm;
                    btn.IsDownBorder = true;
                    // Two extra buttons sit on the dialog's right edge, one under the other: n=0
                    // at y=81 for electric units and n=1 at y=161 for a custom unit; Tag holds n
                    // so btn_Click can tell them apart.
                    btn.Location = new Point(543, 81 + n * 80);
                    btn.Size = new Size(88, 79);
                    btn.AutoAdjustmentFont = true;
                    btn.Font = new Font("Lucida Sans Unicode", 14F, FontStyle.Bold);
                    btn.Tapped += new EventHandler(btn_Click);
                    btn.Tag = n;
                    btn.TransParent = true;
                    btn.BringToFront();
                    if (n == 0) btn.Text = StringsManager.GetString("DRADETO_ElectricSettings_Scale_ElectricUnits");//电气单位
                    else btn.Text = StringsManager.GetString("DRADETO_Custom");// 自定义
                }
                // Only OK applies a temperature unit; when a side button closes the dialog with
                // Yes, the unit that button already set on the range box is kept.
                if (radioListForm.ShowDialog() == DialogResult.OK)
                {
                    rangeBox.Unit = TUnits[radioListForm.SelectedIndex];
                }
                radioListForm.Dispose();
            }
        }

        private void btn_Click(object sender, EventArgs e)
        {
            // Tag 0 picks an electric unit: the chosen index is looked up in EUnitIds and resolved
            // through Units.GetUnitById, and then the list dialog is closed with Yes.
            if ((int)(sender as ucToolButton).Tag == 0)
            {
                using (RadioListForm xf = new RadioListForm(StringsManager.GetString("DRADETO_ElectricSettings_Scale_ElectricUnits"), new string[] { ElectricUnit.mA.Name, ElectricUnit.mV.Name, ElectricUnit.ohm.Name, ElectricUnit.V.Name }))//电气单位
                {
                    if (xf.ShowDialog() == DialogResult.OK)
                    {
                        ((((sender as ucToolButton).Parent) as RadioListForm).Tag as NumericRangeBox).Unit = (ElectricUnit)Units.GetUnitById(EUnitIds[xf.SelectedIndex]);
                        ((sender as ucToolButton).Parent as RadioListForm).DialogResult = DialogResult.Yes;
                    }
                }
            }
            else
            {
                // Any other tag asks for a custom unit name of at most 10 characters, prefilled
                // with the current unit's name.
                using (KeypadBox keypad = new KeypadBox())
                {
                    keypad.Title = string.Format("{0}{1}", StringsManager.GetString("DRADETO_Custom"), StringsManager.GetString("DRADETO_Unit"));//自定义 + 单位
                    keypad.MaxLength = 10;
                    keypad.PadText = ((((sender as ucToolButton).Parent) as RadioListForm).Tag as NumericRangeBox).Unit.Name;
                    if (keypad.ShowDialog() == DialogResult.OK)
                    {
                        // An empty name only plays the error sound and returns, so the list dialog
                        // stays open and the unit is unchanged; otherwise the text becomes a
                        // TextualUnit and the dialog closes with Yes.
                        if (string.IsNullOrEmpty(keypad.PadText))
                        {
                            Core.Sound.Error();
                            return;
                        }
                        ((((sender as ucToolButton).Parent) as RadioListForm).Tag as NumericRangeBox).Unit = new TextualUnit(keypad.PadText);
                        ((sender as ucToolButton).Parent as RadioListForm).DialogResult = DialogResult.Yes;
                    }
                }
            }
        }
        #endregion

    }
}
