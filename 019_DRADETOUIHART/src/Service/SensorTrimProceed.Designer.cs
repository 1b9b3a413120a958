namespace DRADETO.UI.HART.Service
{
    partial class SensorTrimProceed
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

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.ControllerSetup = new DRADETO.Windows.Forms.ucToolButton();
            this.refInputBox = new DRADETO.Windows.Forms.ucTextBox();
            this.btnFetch = new DRADETO.Windows.Forms.ucButton();
            this.refChannel = new DRADETO.UI.HART.Components.ucSensorTrimRefChannelControl();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.ControllerSetup);
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.Close;
            // 
            // ControllerSetup
            // 
            this.ControllerSetup.Font = new System.Drawing.Font("Lucida Sans Unicode", 15F, System.Drawing.FontStyle.Bold);
            this.ControllerSetup.Location = new System.Drawing.Point(4, 80);
            this.ControllerSetup.Name = "ControllerSetup";
            this.ControllerSetup.Size = new System.Drawing.Size(90, 80);
            this.ControllerSetup.TabIndex = 2;
            this.ControllerSetup.TransParent = true;
            this.ControllerSetup.Tapped += new System.EventHandler(this.ControllerSetup_Click);
            this.ControllerSetup.Visible = false;
            this.ControllerSetup.Enabled = false;
            // 
            // refInputBox
            // 
            this.refInputBox.InputIndex = -1;
            this.refInputBox.Location = new System.Drawing.Point(50, 411);
            this.refInputBox.MaxLength = 20;
            this.refInputBox.Name = "refInputBox";
            this.refInputBox.Size = new System.Drawing.Size(238, 50);
            this.refInputBox.TabIndex = 21;
            this.refInputBox.Tapped += new System.EventHandler(this.refInputBox_Click);
            // 
            // btnFetch
            // 
            this.btnFetch.Border = true;
            this.btnFetch.Font = new System.Drawing.Font("Lucida Sans Unicode", 15F, System.Drawing.FontStyle.Regular);
            this.btnFetch.LocalizableTextKeyword = "DRADETO_HART_Fetch";
            this.btnFetch.Location = new System.Drawing.Point(295, 411);
            this.btnFetch.Name = "btnFetch";
            this.btnFetch.Size = new System.Drawing.Size(160, 50);
            this.btnFetch.TabIndex = 22;
            this.btnFetch.Text = "Fetch";
            this.btnFetch.TransParent = false;
            this.btnFetch.Tapped += new System.EventHandler(this.btnFetch_Click);
            // 
            // refChannel
            // 
            this.refChannel.ConformTrimUnit = null;
            this.refChannel.ForeColor = System.Drawing.Color.FromArgb(150, 150, 150);
            this.refChannel.Location = new System.Drawing.Point(0, 210);
            this.refChannel.Name = "refChannel";
            this.refChannel.Size = new System.Drawing.Size(538, 180);
            this.refChannel.TabIndex = 27;
            // 
            // SensorTrimProceed
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.refChannel);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.refInputBox);
            this.Controls.Add(this.btnFetch);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SensorTrimProceed";
            this.Text = "SensorTrimProceed";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.SensorTrimProceed_Closing);
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private DRADETO.UI.Components.ucToolBar toolBar;
        protected DRADETO.Windows.Forms.ucTextBox refInputBox;
        private DRADETO.Windows.Forms.ucButton btnFetch;
        private DRADETO.Windows.Forms.ucToolButton ControllerSetup;
        private DRADETO.UI.HART.Components.ucSensorTrimRefChannelControl refChannel;
        private DRADETO.UI.HART.Components.ucSensorTrimDUTChannelControl dutChannel;
    }
}
