namespace DRADETO.UI.Base.Main.ChannelChange
{
    partial class ucChannelSelect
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.btnRTDSetup = new DRADETO.Windows.Forms.ucButton();
            this.lstRTD = new DRADETO.Windows.Forms.ucCheckListItem();
            this.btnTCSetup = new DRADETO.Windows.Forms.ucButton();
            this.lstTC = new DRADETO.Windows.Forms.ucCheckListItem();
            this.btnHartSetup = new DRADETO.Windows.Forms.ucButton();
            this.lstHart = new DRADETO.Windows.Forms.ucCheckListItem();
            this.btnSwitchSetup = new DRADETO.Windows.Forms.ucButton();
            this.lstSwitch = new DRADETO.Windows.Forms.ucCheckListItem();
            this.btnmASetup = new DRADETO.Windows.Forms.ucButton();
            this.lstmA = new DRADETO.Windows.Forms.ucCheckListItem();
            this.btnVoltSetup = new DRADETO.Windows.Forms.ucButton();
            this.lstVolt = new DRADETO.Windows.Forms.ucCheckListItem();
            this.SuspendLayout();
            // 
            // btnRTDSetup
            // 
            this.btnRTDSetup.Location = new System.Drawing.Point(432, 7);
            this.btnRTDSetup.Name = "btnRTDSetup";
            this.btnRTDSetup.Size = new System.Drawing.Size(100, 57);
            this.btnRTDSetup.TabIndex = 19;
            this.btnRTDSetup.TransParent = true;
            this.btnRTDSetup.Tapped += new System.EventHandler(this.btnRTDSetup_Click);
            // 
            // lstRTD
            // 
            this.lstRTD.HeadImageVisible = true;
            this.lstRTD.HeadText = "RTD";
            this.lstRTD.ItemChecked = false;
            this.lstRTD.LocalizableHeadTextKeyword = "";
            this.lstRTD.Location = new System.Drawing.Point(4, 6);
            this.lstRTD.MarginRight = 100;
            this.lstRTD.Name = "lstRTD";
            this.lstRTD.Size = new System.Drawing.Size(530, 60);
            this.lstRTD.TabIndex = 21;
            this.lstRTD.Text = "ucCheckListItem1";
            // 
            // btnTCSetup
            // 
            this.btnTCSetup.Location = new System.Drawing.Point(432, 67);
            this.btnTCSetup.Name = "btnTCSetup";
            this.btnTCSetup.Size = new System.Drawing.Size(100, 57);
            this.btnTCSetup.TabIndex = 20;
            this.btnTCSetup.TransParent = true;
            this.btnTCSetup.Tapped += new System.EventHandler(this.btnTCSetup_Click);
            // 
            // lstTC
            // 
            this.lstTC.HeadImageVisible = true;
            this.lstTC.HeadText = "TC";
            this.lstTC.ItemChecked = false;
            this.lstTC.LocalizableHeadTextKeyword = "";
            this.lstTC.Location = new System.Drawing.Point(4, 66);
            this.lstTC.MarginRight = 100;
            this.lstTC.Name = "lstTC";
            this.lstTC.Size = new System.Drawing.Size(530, 60);
            this.lstTC.TabIndex = 22;
            this.lstTC.Text = "ucCheckListItem1";
            // 
            // btnHartSetup
            // 
            this.btnHartSetup.Location = new System.Drawing.Point(432, 307);
            this.btnHartSetup.Name = "btnHartSetup";
            this.btnHartSetup.Size = new System.Drawing.Size(100, 57);
            this.btnHartSetup.TabIndex = 16;
            this.btnHartSetup.TransParent = true;
            this.btnHartSetup.Tapped += new System.EventHandler(this.btnHartSetup_Click);
            // 
            // lstHart
            // 
            this.lstHart.HeadImageVisible = true;
            this.lstHart.HeadText = "Hart";
            this.lstHart.ItemChecked = false;
            this.lstHart.LocalizableHeadTextKeyword = "";
            this.lstHart.Location = new System.Drawing.Point(4, 306);
            this.lstHart.MarginRight = 100;
            this.lstHart.Name = "lstHart";
            this.lstHart.Size = new System.Drawing.Size(530, 60);
            this.lstHart.TabIndex = 25;
            this.lstHart.Text = "ucCheckListItem1";
            // 
            // btnSwitchSetup
            // 
            this.btnSwitchSetup.Location = new System.Drawing.Point(432, 247);
            this.btnSwitchSetup.Name = "btnSwitchSetup";
            this.btnSwitchSetup.Size = new System.Drawing.Size(100, 57);
            this.btnSwitchSetup.TabIndex = 17;
            this.btnSwitchSetup.TransParent = true;
            this.btnSwitchSetup.Tapped += new System.EventHandler(this.btnSwitchSetup_Click);
            // 
            // lstSwitch
            // 
            this.lstSwitch.HeadImageVisible = true;
            this.lstSwitch.HeadText = "Switch";
            this.lstSwitch.ItemChecked = false;
            this.lstSwitch.LocalizableHeadTextKeyword = "";
            this.lstSwitch.Location = new System.Drawing.Point(4, 246);
            this.lstSwitch.MarginRight = 100;
            this.lstSwitch.Name = "lstSwitch";
            this.lstSwitch.Size = new System.Drawing.Size(530, 60);
            this.lstSwitch.TabIndex = 24;
            this.lstSwitch.Text = "ucCheckListItem1";
            // 
            // btnmASetup
            // 
            this.btnmASetup.Location = new System.Drawing.Point(432, 127);
            this.btnmASetup.Name = "btnmASetup";
            this.btnmASetup.Size = new System.Drawing.Size(100, 57);
            this.btnmASetup.TabIndex = 18;
            this.btnmASetup.TransParent = true;
            this.btnmASetup.Tapped += new System.EventHandler(this.btnmASetup_Click);
            // 
            // lstmA
            // 
            this.lstmA.HeadImageVisible = true;
            this.lstmA.HeadText = "mA";
            this.lstmA.ItemChecked = false;
            this.lstmA.LocalizableHeadTextKeyword = "";
            this.lstmA.Location = new System.Drawing.Point(4, 126);
            this.lstmA.MarginRight = 100;
            this.lstmA.Name = "lstmA";
            this.lstmA.Size = new System.Drawing.Size(530, 60);
            this.lstmA.TabIndex = 23;
            this.lstmA.Text = "ucCheckListItem1";
            // 
            // btnVoltSetup
            // 
            this.btnVoltSetup.Location = new System.Drawing.Point(432, 187);
            this.btnVoltSetup.Name = "btnVoltSetup";
            this.btnVoltSetup.Size = new System.Drawing.Size(100, 57);
            this.btnVoltSetup.TabIndex = 18;
            this.btnVoltSetup.TransParent = true;
            this.btnVoltSetup.Tapped += new System.EventHandler(this.btnVoltSetup_Click);
            // 
            // lstVolt
            // 
            this.lstVolt.HeadImageVisible = true;
            this.lstVolt.HeadText = "V";
            this.lstVolt.ItemChecked = false;
            this.lstVolt.LocalizableHeadTextKeyword = "";
            this.lstVolt.Location = new System.Drawing.Point(4, 186);
            this.lstVolt.MarginRight = 100;
            this.lstVolt.Name = "lstVolt";
            this.lstVolt.Size = new System.Drawing.Size(530, 60);
            this.lstVolt.TabIndex = 26;
            this.lstVolt.Text = "ucCheckListItem1";
            // 
            // ucChannelSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.btnVoltSetup);
            this.Controls.Add(this.btnRTDSetup);
            this.Controls.Add(this.btnTCSetup);
            this.Controls.Add(this.btnHartSetup);
            this.Controls.Add(this.btnSwitchSetup);
            this.Controls.Add(this.btnmASetup);
            this.Controls.Add(this.lstHart);
            this.Controls.Add(this.lstSwitch);
            this.Controls.Add(this.lstmA);
            this.Controls.Add(this.lstTC);
            this.Controls.Add(this.lstRTD);
            this.Controls.Add(this.lstVolt);
            this.Name = "ucChannelSelect";
            this.Size = new System.Drawing.Size(539, 421);
            this.ResumeLayout(false);

        }

        #endregion

        private DRADETO.Windows.Forms.ucButton btnRTDSetup;
        internal DRADETO.Windows.Forms.ucCheckListItem lstRTD;
        private DRADETO.Windows.Forms.ucButton btnTCSetup;
        internal DRADETO.Windows.Forms.ucCheckListItem lstTC;
        private DRADETO.Windows.Forms.ucButton btnHartSetup;
        internal DRADETO.Windows.Forms.ucCheckListItem lstHart;
        private DRADETO.Windows.Forms.ucButton btnSwitchSetup;
        internal DRADETO.Windows.Forms.ucCheckListItem lstSwitch;
        private DRADETO.Windows.Forms.ucButton btnmASetup;
        internal DRADETO.Windows.Forms.ucCheckListItem lstmA;
        private DRADETO.Windows.Forms.ucButton btnVoltSetup;
        internal DRADETO.Windows.Forms.ucCheckListItem lstVolt;
    }
}
