/*
 * Shows the Pt reference sensor's calibration record (R0, a, b, c, date) and its serial number as
 * read from the controller. Each value can be edited in a pop-up, and confirming writes the values
 * back. The constructor reads the record and SN once into the fields sensor, sn and date. Each
 * row's tap handler edits one of those fields and the row's text. Onok_Click rebuilds the record
 * with the edited date and sends it, then the SN, to the controller.
 */
using System;
using System.Windows.Forms;
using SelreFen.Conversion;
using SelreFen.Application.Core;
using DRADETO.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.Module.Controller;

namespace DRADETO.UI.Setup.Service.ControllerCal
{
    /// <summary>
    /// 参考温度传感器当前的配置值 和 出厂的配置号的显示
    /// </summary>
    public class ControllerSensorCalForm : ucForm
    {
        public string Title
        {
            get { return this.titleBar.Title; }
            set { this.titleBar.Title = value; }
        }
		#region
		DRADETO.UI.Components.ucTitleBar titleBar;
        ucToolBar toolBar;
        private ucListItem liR0;
        private ucListItem liA;
        private ucListItem liB;
        private ucListItem liC;
        private ucListItem liSN;

        private ucListItem liDate;

        System.ComponentModel.IContainer components;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Stacks the six rows at 530×55, each 55 px below the one before from y=60, and wires each
        /// row's Tapped event to its edit handler.
        /// </summary>
        private void InitializeComponent()
        {
 			this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.liR0 = new DRADETO.Windows.Forms.ucListItem();
            this.liA = new DRADETO.Windows.Forms.ucListItem();
            this.liB = new DRADETO.Windows.Forms.ucListItem();
            this.liC = new DRADETO.Windows.Forms.ucListItem();
            this.liSN = new DRADETO.Windows.Forms.ucListItem();
            this.liDate = new DRADETO.Windows.Forms.ucListItem();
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
			
			this.titleBar.HomeButtonVisible = true;

           
            // 
            // toolBar
            // 
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
         


            // 
            // liR0
            // 
            this.liR0.HeadText = "R0";
            this.liR0.LocalizableHeadTextKeyword = "";
            this.liR0.Location = new System.Drawing.Point(5, 60);
            this.liR0.Name = "liR0";
            this.liR0.Size = new System.Drawing.Size(530, 55);
            this.liR0.TabIndex = 2;
            this.liR0.Text = "ucListItem1";
            this.liR0.Tapped += new System.EventHandler(this.liR0_Click);
            // 
            // liA
            // 
            this.liA.HeadText = "a";
            this.liA.LocalizableHeadTextKeyword = "";
            this.liA.Location = new System.Drawing.Point(5, 115);
            this.liA.Name = "liA";
            this.liA.Size = new System.Drawing.Size(530, 55);
            this.liA.TabIndex = 3;
            this.liA.Text = "ucListItem1";
            this.liA.Tapped += new System.EventHandler(this.liA_Click);
            // 
            // liB
            // 
            this.liB.HeadText = "b";
            this.liB.LocalizableHeadTextKeyword = "";
            this.liB.Location = new System.Drawing.Point(5, 170);
            this.liB.Name = "liB";
            this.liB.Size = new System.Drawing.Size(530, 55);
            this.liB.TabIndex = 4;
            this.liB.Text = "ucListItem1";
            this.liB.Tapped += new System.EventHandler(this.liB_Click);
            // 
            // liC
            // 
            this.liC.HeadText = "c";
            this.liC.LocalizableHeadTextKeyword = "";
            this.liC.Location = new System.Drawing.Point(5, 225);
            this.liC.Name = "liC";
            this.liC.Size = new System.Drawing.Size(530, 55);
            this.liC.TabIndex = 5;
            this.liC.Text = "ucListItem1";
            this.liC.Tapped += new System.EventHandler(this.liC_Click);
            // 
            // liSN
            // 
            this.liSN.HeadText = "SN";
            this.liSN.LocalizableHeadTextKeyword = "";
            this.liSN.Location = new System.Drawing.Point(5, 280);
            this.liSN.Name = "liSN";
            this.liSN.Size = new System.Drawing.Size(530, 55);
            this.liSN.TabIndex = 6;
            this.liSN.Text = "ucListItem1";
            this.liSN.Tapped += new System.EventHandler(this.liSN_Click);
            // 
            // liDate
            // 
            this.liDate.HeadText = "Date";
            this.liDate.LocalizableHeadTextKeyword = "";
            this.liDate.Location = new System.Drawing.Point(5, 335);
            this.liDate.Name = "liDate";
            this.liDate.Size = new System.Drawing.Size(530, 55);
            this.liDate.TabIndex = 7;
            this.liDate.Text = "ucListItem1";
            this.liDate.Tapped += new System.EventHandler(this.liDate_Click);

            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liDate);
            this.Controls.Add(this.liSN);
            this.Controls.Add(this.liC);
            this.Controls.Add(this.liB);
            this.Controls.Add(this.liA);
            this.Controls.Add(this.liR0);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ControllerSensorCalForm";
            this.Text = "DRADETO_Setup_ControllerSensorCalForm";
            this.ResumeLayout(false);
        }
        #endregion


        /// <summary>
        /// These are working copies that the row handlers edit. date is kept apart from sensor and
        /// is folded back in only when confirming.
        /// </summary>
        InnerPtSensorInfo sensor;
        string sn;
        DateTimeEx date;

        public ControllerSensorCalForm()
        {
            components = null;
            sensor = new InnerPtSensorInfo();
            sn = String.Empty;
            date = new DateTimeEx();

            InitializeComponent();

            this.SuspendLayout();

            // DialogResult.None stops the bottom button from closing the form by itself, so
            // Onok_Click decides whether to close.
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += new EventHandler(Onok_Click);

            // If the read fails, the rows keep their designer text, and sensor and date keep their
            // constructed values, which a later confirm would send.
            if (Module.Controller.Controller.Commands.GetPtSensorInfo(ref sensor))
            {
                this.liR0.TailText = sensor.R0.ToString();
                this.liA.TailText = sensor.A.ToString();
                this.liB.TailText = sensor.B.ToString();
                this.liC.TailText = sensor.C.ToString();
                this.date = new DateTimeEx(sensor.Year,sensor.Month, sensor.Day);
                this.liDate.TailText = this.date.ToDateString();
            }


            if (Module.Controller.Controller.Commands.GetPtSensorSN(ref sn))
            {
                this.liSN.TailText = sn;
            }

            this.ResumeLayout(false);
        }


        private void Onok_Click(object sender, EventArgs e)
        {
            // Rebuilds the record from the current coefficients and the date field, because
            // liDate_Click updates only date and never sensor.
            sensor = new InnerPtSensorInfo(sensor.R0, sensor.A, sensor.B, sensor.C,date);



            // The && short-circuits, so if writing the record fails the SN is not written. Either
            // failure plays the error sound and leaves the form open.
            if (Module.Controller.Controller.Commands.SetPtSensorInfo(sensor) && Module.Controller.Controller.Commands.SetPtSensorSN(sn))
            {
        
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                Core.Sound.Error();
            }
        }


        private void liR0_Click(object sender, EventArgs e)
        {
            // R0 is limited to 0–400 with 6 decimals, and the prompt shows that range as
            // "(0~400)".
            using (NumericBox input = new NumericBox())
            {
                input.Value = sensor.R0;
                input.Decimals = 6;
                input.LowLimit = 0.0;
                input.HighLimit = 400.0;
                input.Title = liR0.HeadText;
                input.Message = string.Format("({0}~{1})", input.LowLimit, input.HighLimit);
                if (input.ShowDialog() == DialogResult.OK)
                {
                    sensor.R0 = input.ValueF;
                    liR0.TailText = input.ValueText;
                }
            }
        }
        private void liA_Click(object sender, EventArgs e)
        {
            using (NumericBox input = new NumericBox())
            {
                // a, b and c are entered in scientific notation with no limits set; liB_Click and
                // liC_Click repeat this pattern.
                input.IsScientificNum = true;
                input.Value = sensor.A;
                input.Title = liA.HeadText;
                if (input.ShowDialog() == DialogResult.OK)
                {
                    sensor.A = input.ValueF;
                    liA.TailText = input.ValueText;
                }
            }
        }
        private void liB_Click(object sender, EventArgs e)
        {
            using (NumericBox input = new NumericBox())
            {
                input.IsScientificNum = true;
                input.Value = sensor.B;
                input.Title = liB.HeadText;
                if (input.ShowDialog() == DialogResult.OK)
                {
                    sensor.B = input.ValueF;
                    liB.TailText = input.ValueText;
                }
            }
        }
        private void liC_Click(object sender, EventArgs e)
        {
            using (NumericBox input = new NumericBox())
            {
                input.IsScientificNum = true;
                input.Value = sensor.C;
                input.Title = liC.HeadText;
                if (input.ShowDialog() == DialogResult.OK)
                {
                    sensor.C = input.ValueF;
                    liC.TailText = input.ValueText;
                }
            }
        }
        private void liSN_Click(object sender, EventArgs e)
        {
            using (KeypadBox keypad = new KeypadBox())
            {
                keypad.PadText = sn;
                // The serial number is capped at 14 characters. Like every edit here, it reaches
                // the controller only through Onok_Click.
                keypad.MaxLength = 14;
                keypad.Title = liSN.HeadText;
                if (keypad.ShowDialog() == DialogResult.OK)
                {
                    sn = keypad.PadText;
                    liSN.TailText = keypad.PadText;
                }
            }
        }
        private void liDate_Click(object sender, EventArgs e)
        {
            // The editor opens on the current date field. Cancelling leaves date unchanged.
            using (DateEditForm dateEdit = new DateEditForm(false, date))
            {
                dateEdit.Title = liDate.HeadText;
                if (dateEdit.ShowDialog() == DialogResult.OK)
                {
                   date = dateEdit.CurrentDateEx;
                   liDate.TailText = dateEdit.CurrentDateEx.ToDateString();
                }
            }
        }
    }
}
