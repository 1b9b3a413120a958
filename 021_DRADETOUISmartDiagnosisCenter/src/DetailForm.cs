/*
 * Shows one diagnosis log entry on its own page. The constructor takes the list row the user
 * picked, casts its bound object to FunctionLog, and fills the title and three rows from it.
 * InitializeComponent must run first so that the controls exist when they are filled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DRADETO.Core;
using DRADETO.Core.Log4Function;
using DRADETO.Diagnosis;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.SmartDiagnosisCenter
{
    /// <summary>
	/// 查看智能诊断日志功能界面
	/// </summary>
    public class DetailForm : ucForm
	{
		private System.ComponentModel.IContainer components = null;

        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucListItem liDateTime;
        private ucListItem liLocation;
        private ucListItem liDetail;

        private FunctionLog funcLog; //父界面中,点中的行对应的，记录日志

        protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.liDateTime = new ucListItem();
            this.liLocation = new ucListItem();
            this.liDetail = new ucListItem();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";

            this.titleBar.Location = new System.Drawing.Point(0,0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540,0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.No;

            //日期
            liDateTime.HeadText = "日期";
            liDateTime.ItemStyle = ListItemStyle.Single;
            liDateTime.LocalizableHeadTextKeyword = "";
            liDateTime.Location = new System.Drawing.Point(1, 111);
            liDateTime.Name = "liDateTime";
            liDateTime.Size = new System.Drawing.Size(538, 55);
            liDateTime.TabIndex = 21;

            //位置
            liLocation.HeadText = "位置";
            liLocation.ItemStyle = ListItemStyle.Single;
            liLocation.LocalizableHeadTextKeyword = "";
            liLocation.Location = new System.Drawing.Point(1, 56);
            liLocation.Name = "liLocation";
            liLocation.Size = new System.Drawing.Size(538, 55);
            liLocation.TabIndex = 20;

            //详情
            liDetail.HeadText = "详情";
            liDetail.ItemStyle = ListItemStyle.Single;
            liDetail.LocalizableHeadTextKeyword = "";
            liDetail.Location = new System.Drawing.Point(1, 166);
            liDetail.Name = "liDetail";
            liDetail.Size = new System.Drawing.Size(538,55);
            liDetail.TabIndex = 22;

            // 
            // DetailForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liDateTime);
            this.Controls.Add(this.liLocation);
            this.Controls.Add(this.liDetail);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DetailForm";
            this.ResumeLayout(false);

		}

        public DetailForm(LBItem lbItem)
        {
            InitializeComponent();

            this.funcLog = (FunctionLog)lbItem.BindingContext;

            this.SuspendLayout();
            // The name is split at its first colon, so 'A:B' gives title 'B' and location 'A'.
            // With no colon, IndexOf returns -1, the title becomes the whole name and Substring(0,
            // -1) throws.
            this.titleBar.Title = funcLog.Name.Substring(funcLog.Name.IndexOf(":") + 1);
            this.liLocation.TailText = funcLog.Name.Substring(0, funcLog.Name.IndexOf(":"));
            this.liDateTime.TailText = funcLog.Datetime.ToString("yyyy-MM-dd HH:mm:ss");
            this.liDetail.TailText = funcLog.ValueText + funcLog.UnitText;
            this.ResumeLayout(false);
        }

	}
}
