using System.Windows.Forms;
namespace DRADETO.UI.Setup.Service.ControllerCal {
	partial class AsLeftDataViewExportForm {
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		/// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows 窗体设计器生成的代码

		/// <summary>
		/// 设计器支持所需的方法 - 不要修改
		/// 使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent() {
			this.titleBar = new DRADETO.UI.Components.ucTitleBar();
			this.toolBar = new DRADETO.UI.Components.ucToolBar();
			this.pnl = new DRADETO.Windows.Forms.ucPanel();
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
			this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.BottomButton | DRADETO.UI.Components.TitleButtons.Title;
			// 
			// pnl
			// 
			this.pnl.AutoScroll = true;
			this.pnl.Location = new System.Drawing.Point(0, 55);
			this.pnl.Name = "pnl";
			this.pnl.Size = new System.Drawing.Size(540, 425);
			// 
			// AsLeftDataViewExportForm
			// 
			#if PRISM
			this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			#else
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			#endif
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.Add(this.pnl);
			this.Controls.Add(this.toolBar);
			this.Controls.Add(this.titleBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "AsLeftDataViewExportForm";
			this.Text = "AsLeftDataViewExportForm";
			this.ResumeLayout(false);
		}

		#endregion

		private DRADETO.UI.Components.ucTitleBar titleBar;
		private DRADETO.UI.Components.ucToolBar toolBar;

		public string Title {
			get { return titleBar.Title; }
			set { titleBar.Title = value; }
		}
		private DRADETO.Windows.Forms.ucPanel pnl;
	}
}
