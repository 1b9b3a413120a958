/*
 * Lets the user pick a transmitter output: one of six preset analog mA/V ranges, a custom analog
 * range, or one of four HART process types. The constructor copies the given range into Output,
 * builds both button panels and shows the panel that matches the given type. The two tab buttons
 * only switch which panel is visible. Tapping a preset, tapping a HART button or confirming the
 * custom range sets TransmitterType, ProcessType and Output, then sets DialogResult to OK. The
 * caller reads those three properties afterwards.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using System.Drawing;

using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using DRADETO.UI.Components;
using DRADETO.Documenting.Types;
using DRADETO.Documenting;

#endregion

namespace DRADETO.UI.Documenting.Instrument.Creation
{
    /// <summary>
    /// TransmitterOutputForm 的摘要描述。
    /// </summary>
    public class TransmitterOutputForm : ucForm
    {
        #region Public Property

        private TRange output;
        public TRange Output
        {
            get { return output; }
            set { output = value; }
        }


        private TransmitterType transmitterType;
        public TransmitterType TransmitterType
        {
            get { return transmitterType; }
            set { transmitterType = value; }
        }

        private HartProcessType processType;
        public HartProcessType ProcessType
        {
            get { return processType; }
            set { processType = value; }
        }


        #endregion

        #region Private Members

        ucPanel analogPanel = new ucPanel();
        ucPanel hartPanel = new ucPanel();
        private ucToolBar toolBar;
        #endregion

        #region Function Members

        public TransmitterOutputForm(TransmitterType type, TRange range)
        {

            InitializeComponent();

            this.tabBtnAnalog.TabButtonType = TabButtonType.Left;
            this.tabBtnHART.TabButtonType = TabButtonType.Right;
            this.toolBar.BottomButton.Visible = false;
            // Layout is suspended while InitialPanels creates and parents the panels and their
            // buttons. ResumeLayout(false) then lifts the suspension without forcing an immediate
            // layout pass.
            this.SuspendLayout();

            // Output is a new TRange built from the bounds and unit of range. The property
            // assignments in TabBtnCustom_Click therefore change this object, not the caller's
            // range object.
            Output = new TRange(range.Lrv, range.Urv, range.Unit);

            this.InitialPanels();
            // If type is neither Analog nor HART, neither branch runs, and no panel or tab is
            // explicitly selected here.
            if (type == TransmitterType.Analog)
            {
                this.analogPanel.Visible = true;
                this.hartPanel.Visible = false;
                this.tabBtnAnalog.Active = true;
                this.tabBtnHART.Active = false;
            }
            else if (type == TransmitterType.HART)
            {
                this.analogPanel.Visible = false;
                this.hartPanel.Visible = true;
                this.tabBtnAnalog.Active = false;
                this.tabBtnHART.Active = true;
            }

            this.ResumeLayout(false);
        }

        private void InitialPanels()
        {
            this.analogPanel.Location = new Point(0, 60);
            this.analogPanel.Size = new Size(540, 420);
            this.analogPanel.Parent = this;
            this.analogPanel.TransParent = true;
            this.analogPanel.AutoScroll = true;
            this.analogPanel.Controls.Clear();
            // The loop runs once past the end of analogOutputs. Indexes 0 to 5 become preset
            // buttons tagged with their TRange, and index 6 becomes the Custom button. Rows are 70
            // px apart, so the last button sits at y = 10 + 6 * 70 = 430, below the 420 px panel
            // height; AutoScroll keeps it reachable.
            for (int i = 0; i < analogOutputs.Length + 1; ++i)
            {
                ucRadioButton btn = new ucRadioButton();
                btn.Image = null;
                btn.Size = new Size(340, 65);
                btn.Location = new Point(100, 10 + i * 70);
                btn.Parent = this.analogPanel;
                if (i == analogOutputs.Length)
                {
                    btn.Tapped += new EventHandler(this.TabBtnCustom_Click);
                    btn.Text = DRADETO.Resources.StringsManager.GetString("DRADETO_Task_Custom");
                }
                else
                {
                    btn.Tag = analogOutputs[i];
                    btn.Text = string.Format("{0} {1}", analogOutputs[i].ToLowerUpperString(), analogOutputs[i].Unit.Name);
                    btn.Tapped += new EventHandler(this.btnAnalog_Click);
                }
            }

            this.hartPanel.Location = new Point(0, 60);
            this.hartPanel.Size = new Size(540, 420);
            this.hartPanel.Parent = this;
            this.hartPanel.TransParent = true;
            this.hartPanel.Controls.Clear();
            // The four HART buttons are tagged with the ints 0, 10, 20 and 30. Each tag is cast to
            // HartProcessType to look up its display text, and btnHart_Click casts the same tag
            // back to the enum.
            for (int i = 0; i < 4; ++i)
            {
                ucRadioButton btn = new ucRadioButton();
                btn.Image = null;
                btn.Size = new Size(340, 65);
                btn.Location = new Point(100, 10 + i * 70);
                btn.Tapped += new EventHandler(this.btnHart_Click);
                btn.Tag = i * 10;
                btn.Parent = this.hartPanel;
                btn.Text = DRADETO.Resources.StringsManager.GetString(EnumDescription.GetEnumDescription((HartProcessType)(i * 10)));
            }
        }


        private void btnHart_Click(object sender, EventArgs e)
        {
            this.TransmitterType = TransmitterType.HART;
            // Tag holds a boxed int, so it is unboxed to int first and then cast to the enum.
            processType = (HartProcessType)(int)(sender as ucRadioButton).Tag;
            // Whichever HART button is tapped, Output becomes the first preset, the 4–20 mA range.
            this.Output = analogOutputs[0];
            this.DialogResult = DialogResult.OK;
        }

        private void btnAnalog_Click(object sender, EventArgs e)
        {
            this.TransmitterType = TransmitterType.Analog;
            processType = HartProcessType.AO;
            // The Tag is the preset TRange itself, so Output refers to that array element.
            output = (sender as ucRadioButton).Tag as TRange;
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Switching tabs only changes which panel is visible. It does not change TransmitterType,
        /// ProcessType or Output.
        /// </summary>
        private void TabBtnAnalog_Click(object sender, EventArgs e)
        {
            this.analogPanel.Visible = true;
            this.hartPanel.Visible = false;
            this.tabBtnAnalog.Active = true;
            this.tabBtnHART.Active = false;
        }

        private void TabBtnHart_Click(object sender, EventArgs e)
        {
            this.analogPanel.Visible = false;
            this.hartPanel.Visible = true;
            this.tabBtnAnalog.Active = false;
            this.tabBtnHART.Active = true;
        }

        /// <summary>
        /// The range dialog is seeded with the current output unit and bounds, and its limits are
        /// fixed at -30 to 30. On OK, the chosen unit and bounds are written into output and the
        /// form closes with OK. On cancel, the Custom radio button is unchecked so it does not stay
        /// selected.
        /// </summary>
        private void TabBtnCustom_Click(object sender, EventArgs e)
        {
            bool isConfirm = false;
            NumericRangeBox rangeBox = new NumericRangeBox();
            rangeBox.Unit = this.output.Unit;
            rangeBox.UnitVisible = true;
            rangeBox.UnitClickHandle = new NumericRangeBoxUnitHandler(this.RangeBox_UnitHandle);
            rangeBox.Values = new double[] { this.output.Lrv, this.output.Urv };
            // The decimal count is computed once from the starting values. It is used both for the
            // dialog and for the TValues stored after confirmation.
            int decimals = TRange.GetDecimals(this.output.Digits, rangeBox.Lower, rangeBox.Upper);
            rangeBox.Decimals = decimals;
            rangeBox.LowLimit = -30;
            rangeBox.HighLimit = 30;
            rangeBox.Title = DRADETO.Resources.StringsManager.GetString("DRADETO_Task_Custom");
            // With the mA unit, the message reads "(-30~30)mA".
            rangeBox.Message = string.Format("({0}~{1}){2}", rangeBox.LowLimit, rangeBox.HighLimit, rangeBox.Unit.Name);
            if (rangeBox.ShowDialog() == DialogResult.OK)
            {
                this.output.Unit = rangeBox.Unit;
                this.output.Lrv = new TValue(rangeBox.Lower, decimals);
                this.output.Urv = new TValue(rangeBox.Upper, decimals);

                this.TransmitterType = TransmitterType.Analog;
                this.ProcessType = HartProcessType.AO;

                isConfirm = true;
            }
            // The range dialog is disposed on both paths, before this form's DialogResult is set.
            rangeBox.Dispose();
            if (isConfirm)
                this.DialogResult = DialogResult.OK;
            else
                (sender as ucRadioButton).Checked = false;
        }

        /// <summary>
        /// Handles the unit button in the range dialog by swapping mA and V. Any other unit is left
        /// as it is, but the button label and the limits message are still refreshed. The -30 to 30
        /// limits stay the same in either unit.
        /// </summary>
        private void RangeBox_UnitHandle(NumericRangeBox rangeBox, ucButton btnUnit, Unit unit)
        {
            if (unit.Id == ElectricUnit.mA.Id) { rangeBox.Unit = ElectricUnit.V; }
            else if (unit.Id == ElectricUnit.V.Id) { rangeBox.Unit = ElectricUnit.mA; }
            btnUnit.Text = rangeBox.Unit.Name;
            rangeBox.Message = string.Format("({0}~{1}){2}", rangeBox.LowLimit, rangeBox.HighLimit, rangeBox.Unit.Name);
        }
        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds only designer-created components. The panels and buttons added in
            // code are parented to this form instead.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 設計工具產生的程式碼
        /// <summary>
        /// 設計工具支援所需的方法 - 請勿使用程式碼編輯器
        /// 修改這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.tabBtnAnalog = new DRADETO.Windows.Forms.ucTabButton();
            this.tabBtnHART = new DRADETO.Windows.Forms.ucTabButton();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.SuspendLayout();
            // 
            // tabBtnAnalog
            // 
            this.tabBtnAnalog.LocalizableTextKeyword = "DRADETO_Task_Analog";
            this.tabBtnAnalog.Location = new System.Drawing.Point(110, 0);
            this.tabBtnAnalog.Name = "tabBtnAnalog";
            this.tabBtnAnalog.Size = new System.Drawing.Size(160, 60);
            this.tabBtnAnalog.TabIndex = 2;
            this.tabBtnAnalog.TransParent = false;
            this.tabBtnAnalog.Tapped += new System.EventHandler(this.TabBtnAnalog_Click);
            // 
            // tabBtnHART
            // 
            this.tabBtnHART.Location = new System.Drawing.Point(270, 0);
            this.tabBtnHART.Name = "tabBtnHART";
            this.tabBtnHART.Size = new System.Drawing.Size(160, 60);
            this.tabBtnHART.TabIndex = 3;
            this.tabBtnHART.Text = "HART";
            this.tabBtnHART.TransParent = false;
            this.tabBtnHART.Tapped += new System.EventHandler(this.TabBtnHart_Click);
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(100, 480);
            this.toolBar.TabIndex = 0;
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            // 
            // TTransmitterOutputForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.tabBtnHART);
            this.Controls.Add(this.tabBtnAnalog);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TTransmitterOutputForm";
            this.Text = "TTransmitterOutputForm";
            this.ResumeLayout(false);

        }
        #endregion

        #endregion

        #region Private Memben
        ucTabButton tabBtnAnalog;
        ucTabButton tabBtnHART;


        /// <summary> 
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Preset analog ranges, in the order their buttons appear. Index 0 (4–20 mA) also serves
        /// as the Output for every HART choice.
        /// </summary>
        TRange[] analogOutputs =
			{
				new TRange(new TValue(4,4),new TValue(20,4), ElectricUnit.mA),
				new TRange(new TValue(0,4),new TValue(10,4), ElectricUnit.mA),
				new TRange(new TValue(0,4),new TValue(20,4), ElectricUnit.mA),
				new TRange(new TValue(0,4),new TValue(5,4), ElectricUnit.V),
				new TRange(new TValue(0,4),new TValue(10,4), ElectricUnit.V),
				new TRange(new TValue(1,4),new TValue(5,4), ElectricUnit.V)
			};
        #endregion
    }
}
