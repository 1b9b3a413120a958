using System;

namespace DRADETO.UI.Setup
{
	partial class QRCodeBox
	{
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		/// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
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
            this.QRcodePicture=new DRADETO.Windows.Forms.ucPictureBox();
            this.panel=new DRADETO.Windows.Forms.ucPanel();
            this.lb_Text=new DRADETO.Windows.Forms.ucLabel();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            //
            // QRcodePicture
            //
            this.QRcodePicture.BackColor=System.Drawing.Color.Gainsboro;
            this.QRcodePicture.Font=new System.Drawing.Font("SimSun", 9f, System.Drawing.FontStyle.Regular);
            this.QRcodePicture.ForeColor=System.Drawing.Color.Transparent;
            this.QRcodePicture.Image=null;
            this.QRcodePicture.Location=new System.Drawing.Point(120, 20);
            this.QRcodePicture.Name="QRcodePicture";
            this.QRcodePicture.Size=new System.Drawing.Size(400, 400);
            this.QRcodePicture.TabIndex=1;
            this.QRcodePicture.Tapped+=new System.EventHandler(this.panel_Tapped);
            //
            // panel
            //
            this.panel.AutoScroll=true;
            this.panel.Controls.Add(this.lb_Text);
            this.panel.Controls.Add(this.QRcodePicture);
            this.panel.Location=new System.Drawing.Point(0, 0);
            this.panel.Name="panel";
            this.panel.Size=new System.Drawing.Size(640, 480);
            this.panel.Tapped+=new System.EventHandler(this.panel_Tapped);
            //
            // lb_Text
            //
            this.lb_Text.Location=new System.Drawing.Point(96, 426);
            this.lb_Text.Name="lb_Text";
            this.lb_Text.Size=new System.Drawing.Size(454, 51);
            this.lb_Text.TabIndex=2;
            this.lb_Text.Text="ucLabel1";
            this.lb_Text.TextImageRelationStyle=DRADETO.Windows.Forms.TextImageRelationStyle.Overlay;
            //
            // QRCodeBox
            //
            this.AutoScaleDimensions=new System.Drawing.SizeF(96f, 96f);
            this.AutoScaleMode=System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll=true;
            this.ClientSize=new System.Drawing.Size(640, 480);
            this.Controls.Add(this.panel);
            this.FormBorderStyle=System.Windows.Forms.FormBorderStyle.None;
            this.Name="QRCodeBox";
            this.Text="QRCodeBox";
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion

        private DRADETO.Windows.Forms.ucPictureBox QRcodePicture;
        private DRADETO.Windows.Forms.ucPanel panel;
        private DRADETO.Windows.Forms.ucLabel lb_Text;
	}
}
