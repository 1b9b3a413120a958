/*
 * Lays out a service setup page with a title bar, a tool bar and one list item for a calibration
 * interval. The code here only builds the controls, with no data loaded, shown or saved.
 */
using System.ComponentModel;
using DRADETO.UI.Base;
using DRADETO.UI.Components;
using DRADETO.UI.Setup.Service.ControllerCal;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;

namespace DRADETO.UI.Setup.Service
{
    public class CalibrationIntervalSetupForm : ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucListItem liTempFieldCalInterval;

        private System.ComponentModel.IContainer components = null;

        public CalibrationIntervalSetupForm()
        {
            InitializeComponent();
        }

        #region Disposing
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer Generated Code        
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalibrationIntervalSetupForm));
			this.titleBar = new DRADETO.UI.Components.ucTitleBar();
			this.toolBar = new DRADETO.UI.Components.ucToolBar();
			this.liTempFieldCalInterval = new DRADETO.Windows.Forms.ucListItem();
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
			this.toolBar.Location = new System.Drawing.Point(540, 0);
			this.toolBar.Name = "toolBar";
			this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
			// 
			// liTempFieldCalInterval
			// 
			this.liTempFieldCalInterval.LocalizableHeadTextKeyword = "";
			this.liTempFieldCalInterval.Location = new System.Drawing.Point(5, 60);
			this.liTempFieldCalInterval.Name = "liTempFieldCalInterval";
			this.liTempFieldCalInterval.Size = new System.Drawing.Size(530, 55);
			this.liTempFieldCalInterval.TabIndex = 2;
			this.liTempFieldCalInterval.Text = "ucListItem1";
			// 
			// CalibrationIntervalSetupForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.Add(this.liTempFieldCalInterval);
			this.Controls.Add(this.toolBar);
			this.Controls.Add(this.titleBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "CalibrationIntervalSetupForm";
			this.Text = "CalibrationIntervalSetupForm";
			this.ResumeLayout(false);
        }
        #endregion
    }
}
