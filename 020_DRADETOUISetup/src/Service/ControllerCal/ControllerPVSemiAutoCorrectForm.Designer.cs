namespace DRADETO.UI.Setup.Service.ControllerCal
{
    partial class ControllerPVSemiAutoCorrectForm
    {
        private System.ComponentModel.IContainer components = null;

        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.Windows.Forms.ucPanel panel;
        private DRADETO.Windows.Forms.ucLabel lblExtUnit;
        private DRADETO.Windows.Forms.ucNumericLabel lblExtPV;
        private DRADETO.Windows.Forms.ucLabel lblName;
        private DRADETO.Windows.Forms.ucButton btnFetch;
        private DRADETO.Windows.Forms.ucPanel pnlExt;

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
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.panel = new DRADETO.Windows.Forms.ucPanel();
            this.btnFetch = new DRADETO.Windows.Forms.ucButton();
            this.lblExtUnit = new DRADETO.Windows.Forms.ucLabel();
            this.lblName = new DRADETO.Windows.Forms.ucLabel();
            this.lblExtPV = new DRADETO.Windows.Forms.ucNumericLabel();
            this.pnlExt = new DRADETO.Windows.Forms.ucPanel();
            this.pnlExt.SuspendLayout();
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
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // panel
            // 
            this.panel.AutoScroll = true;
            this.panel.Location = new System.Drawing.Point(0, 55);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(540, 375);
            // 
            // btnFetch
            // 
            this.btnFetch.Border = true;
            this.btnFetch.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnFetch.LocalizableTextKeyword = "DRADETO_HART_Fetch";
            this.btnFetch.Location = new System.Drawing.Point(398, 5);
            this.btnFetch.Name = "btnFetch";
            this.btnFetch.Size = new System.Drawing.Size(131, 40);
            this.btnFetch.TabIndex = 3;
            this.btnFetch.Text = "Fetch";
            this.btnFetch.TransParent = false;
            this.btnFetch.Tapped += new System.EventHandler(this.btnFetch_Tapped);
            // 
            // lblExtUnit
            // 
            this.lblExtUnit.Alignment = DRADETO.Windows.Forms.Alignment.LeftCenter;
            this.lblExtUnit.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblExtUnit.Location = new System.Drawing.Point(337, 5);
            this.lblExtUnit.Name = "lblExtUnit";
            this.lblExtUnit.Size = new System.Drawing.Size(55, 40);
            this.lblExtUnit.TabIndex = 2;
            this.lblExtUnit.Text = "ucLabel1";
            this.lblExtUnit.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // lblName
            // 
            this.lblName.Alignment = DRADETO.Windows.Forms.Alignment.RightCenter;
            this.lblName.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblName.LocalizableTextKeyword = "DRADETO_Calibration_TempField_ExtRef";
            this.lblName.Location = new System.Drawing.Point(65, 5);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(120, 40);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Ext.Ref";
            this.lblName.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // lblExtPV
            // 
            this.lblExtPV.Alignment = DRADETO.Windows.Forms.Alignment.RightCenter;
            this.lblExtPV.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblExtPV.Location = new System.Drawing.Point(191, 5);
            this.lblExtPV.Name = "lblExtPV";
            this.lblExtPV.Size = new System.Drawing.Size(140, 40);
            this.lblExtPV.TabIndex = 1;
            this.lblExtPV.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // pnlExt
            // 
            this.pnlExt.AutoScroll = true;
            this.pnlExt.Border = true;
            this.pnlExt.Controls.Add(this.btnFetch);
            this.pnlExt.Controls.Add(this.lblName);
            this.pnlExt.Controls.Add(this.lblExtPV);
            this.pnlExt.Controls.Add(this.lblExtUnit);
            this.pnlExt.Location = new System.Drawing.Point(0, 430);
            this.pnlExt.Name = "pnlExt";
            this.pnlExt.Size = new System.Drawing.Size(540, 50);
            this.pnlExt.Visible = false;
            // 
            // ControllerPVSemiAutoCorrectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.pnlExt);
            this.Controls.Add(this.panel);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ControllerPVSemiAutoCorrectForm";
            this.Text = "ControllerPVSemiAutoCorrectForm";
            this.Load += new System.EventHandler(this.ControllerPVSemiAutoCorrectForm_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ControllerPVSemiAutoCorrectForm_Closing);
            this.pnlExt.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
