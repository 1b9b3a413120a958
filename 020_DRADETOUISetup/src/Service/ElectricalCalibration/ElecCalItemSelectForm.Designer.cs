using System.Drawing;
using System.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Setup.Service.ElectricalCalibration
{
    partial class ElecCalItemSelectForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.toolBar = new ucToolBar();
            this.tabControl = new ucTabControl();
            this.pnlExtRef = new ucTabPage();
            this.liExternalCal = new ucListItem();
            this.pnlCHA = new ucTabPage();
            this.liASwitch = new ucListItem();
            this.liAVoltage30 = new ucListItem();
            this.liACJC = new ucListItem();
            this.liAOhm4000_4 = new ucListItem();
            this.liAOhm400_4 = new ucListItem();
            this.liAVoltage12 = new ucListItem();
            this.liAmV = new ucListItem();
            this.liAmA = new ucListItem();
            this.pnlCHB = new ucTabPage();
            this.liBSwitch = new ucListItem();
            this.liBVoltage30 = new ucListItem();
            this.liBCJC = new ucListItem();
            this.liBOhm4000_4 = new ucListItem();
            this.liBOhm400_4 = new ucListItem();
            this.liBVoltage12 = new ucListItem();
            this.liBmV = new ucListItem();
            this.liBmA = new ucListItem();
            this.tabControl.SuspendLayout();
            this.pnlExtRef.SuspendLayout();
            this.pnlCHA.SuspendLayout();
            this.pnlCHB.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Dock = DockStyle.Right;
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = TitleButtons.None;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.pnlExtRef);
            this.tabControl.Controls.Add(this.pnlCHA);
            this.tabControl.Controls.Add(this.pnlCHB);
            this.tabControl.HeadAlignment = HorizontalAlignment.Center;
            this.tabControl.Location = new Point(5, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 2;
            this.tabControl.Size = new Size(530, 480);
            // 
            // pnlExtRef
            // 
            this.pnlExtRef.Controls.Add(this.liExternalCal);
            this.pnlExtRef.LocalizableTitleKeyword = "";
            this.pnlExtRef.Location = new Point(1, 55);
            this.pnlExtRef.Name = "pnlExtRef";
            this.pnlExtRef.Size = new Size(528, 425);
            this.pnlExtRef.TitleText = "EXT.REF";
            // 
            // liExternalCal
            // 
            this.liExternalCal.HeadText = "Ext.REF 400Ω,4W";
            this.liExternalCal.LocalizableHeadTextKeyword = "";
            this.liExternalCal.Location = new Point(0, 5);
            this.liExternalCal.Name = "liExternalCal";
            this.liExternalCal.Size = new Size(528, 55);
            this.liExternalCal.TabIndex = 5;
            this.liExternalCal.Text = "ucListItem1";
            this.liExternalCal.Tapped += new System.EventHandler(this.liExternalCal_Click);
            // 
            // pnlCHA
            // 
            this.pnlCHA.AutoScroll = true;
            this.pnlCHA.Controls.Add(this.liASwitch);
            this.pnlCHA.Controls.Add(this.liAVoltage30);
            this.pnlCHA.Controls.Add(this.liACJC);
            this.pnlCHA.Controls.Add(this.liAOhm4000_4);
            this.pnlCHA.Controls.Add(this.liAOhm400_4);
            this.pnlCHA.Controls.Add(this.liAVoltage12);
            this.pnlCHA.Controls.Add(this.liAmV);
            this.pnlCHA.Controls.Add(this.liAmA);
            this.pnlCHA.LocalizableTitleKeyword = "";
            this.pnlCHA.Location = new Point(1, 55);
            this.pnlCHA.Name = "pnlCHA";
            this.pnlCHA.Size = new Size(528, 425);
            this.pnlCHA.TitleText = "CH1";
            // 
            // liASwitch
            // 
            this.liASwitch.HeadImageVisible = true;
            this.liASwitch.HeadText = "Switch calibration";
            this.liASwitch.LocalizableHeadTextKeyword = "DRADETO_Calibration_Switch";
            this.liASwitch.Location = new Point(0, 390);
            this.liASwitch.Name = "liASwitch";
            this.liASwitch.Size = new Size(530, 55);
            this.liASwitch.TabIndex = 11;
            this.liASwitch.Text = "ucListItem1";
            this.liASwitch.Visible = false;
            this.liASwitch.Tapped += new System.EventHandler(this.liASwitchCal_Click);
            // 
            // liAVoltage30
            // 
            this.liAVoltage30.HeadImageVisible = true;
            this.liAVoltage30.HeadText = "(-30~30)V";
            this.liAVoltage30.LocalizableHeadTextKeyword = "";
            this.liAVoltage30.Location = new Point(0, 170);
            this.liAVoltage30.Name = "liAVoltage30";
            this.liAVoltage30.Size = new Size(528, 55);
            this.liAVoltage30.TabIndex = 10;
            this.liAVoltage30.Text = "ucListItem1";
            this.liAVoltage30.Tapped += new System.EventHandler(this.liAVoltage30_Click);
            // 
            // liACJC
            // 
            this.liACJC.HeadImageVisible = true;
            this.liACJC.HeadText = "Cold junction calibration";
            this.liACJC.LocalizableHeadTextKeyword = "DRADETO_Calibration_CJC";
            this.liACJC.Location = new Point(0, 335);
            this.liACJC.Name = "liACJC";
            this.liACJC.Size = new Size(528, 55);
            this.liACJC.TabIndex = 9;
            this.liACJC.Text = "ucListItem1";
            this.liACJC.Tapped += new System.EventHandler(this.liACJC_Click);
            // 
            // liAOhm4000_4
            // 
            this.liAOhm4000_4.HeadImageVisible = true;
            this.liAOhm4000_4.HeadText = "4000Ω,4W";
            this.liAOhm4000_4.LocalizableHeadTextKeyword = "";
            this.liAOhm4000_4.Location = new Point(0, 280);
            this.liAOhm4000_4.Name = "liAOhm4000_4";
            this.liAOhm4000_4.Size = new Size(528, 55);
            this.liAOhm4000_4.TabIndex = 8;
            this.liAOhm4000_4.Text = "ucListItem1";
            this.liAOhm4000_4.Tapped += new System.EventHandler(this.liAOhm4000_4_Click);
            // 
            // liAOhm400_4
            // 
            this.liAOhm400_4.HeadImageVisible = true;
            this.liAOhm400_4.HeadText = "400Ω,4W";
            this.liAOhm400_4.LocalizableHeadTextKeyword = "";
            this.liAOhm400_4.Location = new Point(0, 225);
            this.liAOhm400_4.Name = "liAOhm400_4";
            this.liAOhm400_4.Size = new Size(528, 55);
            this.liAOhm400_4.TabIndex = 5;
            this.liAOhm400_4.Text = "ucListItem1";
            this.liAOhm400_4.Tapped += new System.EventHandler(this.liAOhm400_4_Click);
            // 
            // liAVoltage12
            // 
            this.liAVoltage12.HeadImageVisible = true;
            this.liAVoltage12.HeadText = "(-12~12)V";
            this.liAVoltage12.LocalizableHeadTextKeyword = "";
            this.liAVoltage12.Location = new Point(0, 115);
            this.liAVoltage12.Name = "liAVoltage12";
            this.liAVoltage12.Size = new Size(528, 55);
            this.liAVoltage12.TabIndex = 2;
            this.liAVoltage12.Text = "ucListItem1";
            this.liAVoltage12.Tapped += new System.EventHandler(this.liAVoltage12_Click);
            // 
            // liAmV
            // 
            this.liAmV.HeadImageVisible = true;
            this.liAmV.HeadText = "TC,(-75~75)mV";
            this.liAmV.LocalizableHeadTextKeyword = "";
            this.liAmV.Location = new Point(0, 60);
            this.liAmV.Name = "liAmV";
            this.liAmV.Size = new Size(528, 55);
            this.liAmV.TabIndex = 1;
            this.liAmV.Text = "ucListItem1";
            this.liAmV.Tapped += new System.EventHandler(this.liAmV_Click);
            // 
            // liAmA
            // 
            this.liAmA.HeadImageVisible = true;
            this.liAmA.HeadText = "(-30~30)mA";
            this.liAmA.LocalizableHeadTextKeyword = "";
            this.liAmA.Location = new Point(0, 5);
            this.liAmA.Name = "liAmA";
            this.liAmA.Size = new Size(528, 55);
            this.liAmA.TabIndex = 0;
            this.liAmA.Tapped += new System.EventHandler(this.liAmA_Click);
            // 
            // pnlCHB
            // 
            this.pnlCHB.AutoScroll = true;
            this.pnlCHB.Controls.Add(this.liBSwitch);
            this.pnlCHB.Controls.Add(this.liBVoltage30);
            this.pnlCHB.Controls.Add(this.liBCJC);
            this.pnlCHB.Controls.Add(this.liBOhm4000_4);
            this.pnlCHB.Controls.Add(this.liBOhm400_4);
            this.pnlCHB.Controls.Add(this.liBVoltage12);
            this.pnlCHB.Controls.Add(this.liBmV);
            this.pnlCHB.Controls.Add(this.liBmA);
            this.pnlCHB.LocalizableTitleKeyword = "";
            this.pnlCHB.Location = new Point(1, 55);
            this.pnlCHB.Name = "pnlCHB";
            this.pnlCHB.Size = new Size(528, 425);
            this.pnlCHB.TitleText = "CH2";
            // 
            // liBSwitch
            // 
            this.liBSwitch.HeadImageVisible = true;
            this.liBSwitch.HeadText = "Switch calibration";
            this.liBSwitch.LocalizableHeadTextKeyword = "DRADETO_Calibration_Switch";
            this.liBSwitch.Location = new Point(0, 390);
            this.liBSwitch.Name = "liBSwitch";
            this.liBSwitch.Size = new Size(530, 55);
            this.liBSwitch.TabIndex = 11;
            this.liBSwitch.Text = "ucListItem1";
            this.liBSwitch.Visible = false;
            this.liBSwitch.Tapped += new System.EventHandler(this.liBSwitchCal_Click);
            // 
            // liBVoltage30
            // 
            this.liBVoltage30.HeadImageVisible = true;
            this.liBVoltage30.HeadText = "(-30~30)V";
            this.liBVoltage30.LocalizableHeadTextKeyword = "";
            this.liBVoltage30.Location = new Point(0, 170);
            this.liBVoltage30.Name = "liBVoltage30";
            this.liBVoltage30.Size = new Size(528, 55);
            this.liBVoltage30.TabIndex = 10;
            this.liBVoltage30.Text = "ucListItem1";
            this.liBVoltage30.Tapped += new System.EventHandler(this.liBVoltage30_Click);
            // 
            // liBCJC
            // 
            this.liBCJC.HeadImageVisible = true;
            this.liBCJC.HeadText = "Cold junction calibration";
            this.liBCJC.LocalizableHeadTextKeyword = "DRADETO_Calibration_CJC";
            this.liBCJC.Location = new Point(0, 335);
            this.liBCJC.Name = "liBCJC";
            this.liBCJC.Size = new Size(528, 55);
            this.liBCJC.TabIndex = 9;
            this.liBCJC.Text = "ucListItem1";
            this.liBCJC.Tapped += new System.EventHandler(this.liBCJC_Click);
            // 
            // liBOhm4000_4
            // 
            this.liBOhm4000_4.HeadImageVisible = true;
            this.liBOhm4000_4.HeadText = "4000Ω,4W";
            this.liBOhm4000_4.LocalizableHeadTextKeyword = "";
            this.liBOhm4000_4.Location = new Point(0, 280);
            this.liBOhm4000_4.Name = "liBOhm4000_4";
            this.liBOhm4000_4.Size = new Size(528, 55);
            this.liBOhm4000_4.TabIndex = 8;
            this.liBOhm4000_4.Text = "ucListItem1";
            this.liBOhm4000_4.Tapped += new System.EventHandler(this.liBOhm4000_4_Click);
            // 
            // liBOhm400_4
            // 
            this.liBOhm400_4.HeadImageVisible = true;
            this.liBOhm400_4.HeadText = "400Ω,4W";
            this.liBOhm400_4.LocalizableHeadTextKeyword = "";
            this.liBOhm400_4.Location = new Point(0, 225);
            this.liBOhm400_4.Name = "liBOhm400_4";
            this.liBOhm400_4.Size = new Size(528, 55);
            this.liBOhm400_4.TabIndex = 5;
            this.liBOhm400_4.Text = "ucListItem1";
            this.liBOhm400_4.Tapped += new System.EventHandler(this.liBOhm400_4_Click);
            // 
            // liBVoltage12
            // 
            this.liBVoltage12.HeadImageVisible = true;
            this.liBVoltage12.HeadText = "(-12~12)V";
            this.liBVoltage12.LocalizableHeadTextKeyword = "";
            this.liBVoltage12.Location = new Point(0, 115);
            this.liBVoltage12.Name = "liBVoltage12";
            this.liBVoltage12.Size = new Size(528, 55);
            this.liBVoltage12.TabIndex = 2;
            this.liBVoltage12.Text = "ucListItem1";
            this.liBVoltage12.Tapped += new System.EventHandler(this.liBVoltage12_Click);
            // 
            // liBmV
            // 
            this.liBmV.HeadImageVisible = true;
            this.liBmV.HeadText = "TC,(-75~75)mV";
            this.liBmV.LocalizableHeadTextKeyword = "";
            this.liBmV.Location = new Point(0, 60);
            this.liBmV.Name = "liBmV";
            this.liBmV.Size = new Size(528, 55);
            this.liBmV.TabIndex = 1;
            this.liBmV.Text = "ucListItem1";
            this.liBmV.Tapped += new System.EventHandler(this.liBmV_Click);
            // 
            // liBmA
            // 
            this.liBmA.HeadImageVisible = true;
            this.liBmA.HeadText = "(-30~30)mA";
            this.liBmA.LocalizableHeadTextKeyword = "";
            this.liBmA.Location = new Point(0, 5);
            this.liBmA.Name = "liBmA";
            this.liBmA.Size = new Size(528, 55);
            this.liBmA.TabIndex = 0;
            this.liBmA.Text = "ucListItem1";
            this.liBmA.Tapped += new System.EventHandler(this.liBmA_Click);
            // 
            // ElecCalItemSelectForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "ElecCalItemSelectForm";
            this.Text = "DRADETO_Setup_ElecTest";
            this.Load += new System.EventHandler(this.ElecTest_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ElecTest_Closing);
            this.tabControl.ResumeLayout(false);
            this.pnlExtRef.ResumeLayout(false);
            this.pnlCHA.ResumeLayout(false);
            this.pnlCHB.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private ucToolBar toolBar;
        private ucTabControl tabControl;
        private ucTabPage pnlCHA;
        private ucTabPage pnlCHB;
        private ucListItem liAmA;
        private ucListItem liAmV;
        private ucListItem liAVoltage12;
        private ucListItem liAOhm400_4;
        private ucListItem liAOhm4000_4;
        private ucListItem liACJC;
        private ucListItem liBmA;
        private ucListItem liBVoltage12;
        private ucListItem liBmV;
        private ucListItem liBOhm400_4;
        private ucListItem liBCJC;
        private ucListItem liBOhm4000_4;
        private ucListItem liBVoltage30;
        private ucListItem liAVoltage30;
        private ucListItem liASwitch;
        private ucListItem liBSwitch;
        private ucTabPage pnlExtRef;
        private ucListItem liExternalCal;
    }
}
