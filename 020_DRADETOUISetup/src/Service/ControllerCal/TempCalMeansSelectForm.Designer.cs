namespace DRADETO.UI.Setup.Service.ControllerCal
{
	partial class TempCalMeansSelectForm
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
			this.titleBar = new DRADETO.UI.Components.ucTitleBar();
			this.toolBar = new DRADETO.UI.Components.ucToolBar();
			this.btnAsFound = new DRADETO.Windows.Forms.ucToolButton();
			this.liManualCal = new DRADETO.Windows.Forms.ucListItem();
			this.liAutoCal = new DRADETO.Windows.Forms.ucListItem();
			this.btnAsLeft = new DRADETO.Windows.Forms.ucToolButton();
			this.toolBar.SuspendLayout();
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
			this.toolBar.Controls.Add(this.btnAsFound);
			this.toolBar.Controls.Add(this.btnAsLeft);
			this.toolBar.Location = new System.Drawing.Point(540, 0);
			this.toolBar.Name = "toolBar";
			this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
			// 
			// btnAsFound
			// 
			this.btnAsFound.IsDownBorder = true;
			this.btnAsFound.LocalizableTextKeyword = "DRADETO_Task_AsFound";
			this.btnAsFound.Location = new System.Drawing.Point(8, 80);
			this.btnAsFound.Name = "btnAsFound";
			this.btnAsFound.Size = new System.Drawing.Size(80, 80);
			this.btnAsFound.TabIndex = 2;
			this.btnAsFound.Text = "As Found";
			this.btnAsFound.TransParent = true;
			this.btnAsFound.Visible = false;
			this.btnAsFound.Tapped += new System.EventHandler(this.btnAsFound_Tapped);
			// 
			// liManualCal
			// 
			this.liManualCal.HeadText = "Manual calibration";
			this.liManualCal.LocalizableHeadTextKeyword = "DRADETO_Calibration_Temp_ManualCal";
			this.liManualCal.Location = new System.Drawing.Point(5, 60);
			this.liManualCal.Name = "liManualCal";
			this.liManualCal.Size = new System.Drawing.Size(530, 120);
			this.liManualCal.TabIndex = 2;
			this.liManualCal.Text = "ucListItem1";
			this.liManualCal.Tapped += new System.EventHandler(this.liManualCal_Tapped);
			// 
			// liAutoCal
			// 
			this.liAutoCal.HeadText = "Automatic calibration";
			this.liAutoCal.LocalizableHeadTextKeyword = "DRADETO_Calibration_Temp_AutoCal";
			this.liAutoCal.Location = new System.Drawing.Point(5, 180);
			this.liAutoCal.Name = "liAutoCal";
			this.liAutoCal.Size = new System.Drawing.Size(530, 120);
			this.liAutoCal.TabIndex = 2;
			this.liAutoCal.Text = "ucListItem1";
			this.liAutoCal.Tapped += new System.EventHandler(this.liAutoCal_Tapped);
			// 
			// btnAsLeft
			// 
			this.btnAsLeft.IsDownBorder = true;
			this.btnAsLeft.LocalizableTextKeyword = "DRADETO_Task_AsLeft";
			this.btnAsLeft.Location = new System.Drawing.Point(8, 160);
			this.btnAsLeft.Name = "btnAsLeft";
			this.btnAsLeft.Size = new System.Drawing.Size(80, 80);
			this.btnAsLeft.TabIndex = 2;
			this.btnAsLeft.Text = "As Left";
			this.btnAsLeft.TransParent = true;
			this.btnAsLeft.Visible = false;
			this.btnAsLeft.Tapped += new System.EventHandler(this.btnAsLeft_Tapped);
			// 
			// TempCalMeansSelectForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.Add(this.liAutoCal);
			this.Controls.Add(this.liManualCal);
			this.Controls.Add(this.toolBar);
			this.Controls.Add(this.titleBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "TempCalMeansSelectForm";
			this.Text = "TempCalMeansSelectForm";
			this.toolBar.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private DRADETO.UI.Components.ucTitleBar titleBar;
		private DRADETO.UI.Components.ucToolBar toolBar;
		private DRADETO.Windows.Forms.ucListItem liManualCal;
		private DRADETO.Windows.Forms.ucListItem liAutoCal;
		private DRADETO.Windows.Forms.ucToolButton btnAsFound;
		private DRADETO.Windows.Forms.ucToolButton btnAsLeft;
	}
}
