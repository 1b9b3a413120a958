namespace DRADETO.UI.Setup.Service.Update
{
    partial class UpdateForm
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
            this.ucLabel1 = new DRADETO.Windows.Forms.ucLabel();
            this.liUsbUpdate = new DRADETO.Windows.Forms.ucListItem();
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.SuspendLayout();
            // 
            // ucLabel1
            // 
            this.ucLabel1.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F, System.Drawing.FontStyle.Regular);
            this.ucLabel1.LocalizableTextKeyword = "DRADETO_Update_USBQuery";
            this.ucLabel1.Location = new System.Drawing.Point(5, 165);
            this.ucLabel1.Name = "ucLabel1";
            this.ucLabel1.Size = new System.Drawing.Size(530, 165);
            this.ucLabel1.TabIndex = 6;
            this.ucLabel1.Text = "Please insert USB disk.";
            this.ucLabel1.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // liUsbUpdate
            // 
            this.liUsbUpdate.HeadText = "Update by USB";
            this.liUsbUpdate.LocalizableHeadTextKeyword = "DRADETO_Services_UsbUpdate";
            this.liUsbUpdate.Location = new System.Drawing.Point(5, 55);
            this.liUsbUpdate.Name = "liUsbUpdate";
            this.liUsbUpdate.Size = new System.Drawing.Size(530, 55);
            this.liUsbUpdate.TabIndex = 9;
            this.liUsbUpdate.Visible = false;
            this.liUsbUpdate.Tapped += new System.EventHandler(this.liUsbUpdate_Click);
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 10;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.ForeColor = System.Drawing.Color.FromArgb(150, 150, 150);
            this.toolBar.LocalizableTitleKeyword = "DRADETO_Update_Service_Update";
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(100, 480);
            this.toolBar.TabIndex = 1;
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            // 
            // UpdateForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.liUsbUpdate);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.ucLabel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "UpdateForm";
            this.Text = "DRADETO_Setup_UpdateForm";
            this.ResumeLayout(false);
        }

        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.Windows.Forms.ucLabel ucLabel1;
        private DRADETO.Windows.Forms.ucListItem liUsbUpdate;
        private DRADETO.UI.Components.ucTitleBar titleBar;
    }
}
