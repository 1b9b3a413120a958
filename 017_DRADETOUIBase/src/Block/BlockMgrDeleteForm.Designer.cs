using DRADETO.Windows.Forms;

namespace DRADETO.UI.Base.Block
{
	partial class BlockMgrDeleteForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows 窗体设计器生成的代码

		/// <summary>
		/// 设计器支持所需的方法 - 不要
		/// 使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.titleBar = new DRADETO.UI.Components.ucTitleBar();
			this.toolBar = new DRADETO.UI.Components.ucToolBar();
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
			this.toolBar.TitleButtons = ((DRADETO.UI.Components.TitleButtons)((DRADETO.UI.Components.TitleButtons.CloseButton | DRADETO.UI.Components.TitleButtons.HelpButton)));
			// 
			// BlockMgrDeleteForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.Add(this.toolBar);
			this.Controls.Add(this.titleBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "BlockMgrDeleteForm";
			this.Text = "BlockMgrDeleteForm";
			this.ResumeLayout(false);

		}

		#endregion

        private UI.Components.ucTitleBar titleBar;
        private UI.Components.ucToolBar toolBar;
        private DRADETO.Windows.Forms.ucListBox lbBlocks = new DRADETO.Windows.Forms.ucListBox();

        private System.Collections.Generic.List<DRADETO.Module.Controller.Blocks.BlockStyle> blocks = new System.Collections.Generic.List<DRADETO.Module.Controller.Blocks.BlockStyle>();
        private System.Collections.Generic.List<DRADETO.Module.Controller.Blocks.BlockStyle> dblocks = new System.Collections.Generic.List<DRADETO.Module.Controller.Blocks.BlockStyle>();
    }
}
