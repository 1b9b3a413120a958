/*
 * Shows a given image with a caption, centred on the primary screen. Tapping the picture or the
 * panel, or calling CloseDialog, sets the result to OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRADETO.UI.Setup
{
	public partial class QRCodeBox : DRADETO.Windows.Forms.ucForm
	{
		public QRCodeBox(Image codePicture,string text)
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			this.SuspendLayout();
			this.Visible = false;
			this.panel.BackColor=Color.Black;
			
			lb_Text.Text = text;
			

			// With a screen 800 wide and a form 640 wide, Left is (800 - 640) / 2 = 80.
			this.Left = (Screen.PrimaryScreen.Bounds.Width - this.Width) / 2;
			this.Top = (Screen.PrimaryScreen.Bounds.Height - this.Height) / 2;
			lb_Text.AutoAdjustmentFont = true;
			lb_Text.Font=new Font("SimSun",14,FontStyle.Bold);
			this.QRcodePicture.Image=codePicture;
			this.QRcodePicture.Update();
			this.ResumeLayout(false);
		}
		
		public void CloseDialog()
		{
			this.DialogResult = DialogResult.OK;
		}
		void panel_Tapped(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}
		public static QRCodeBox qrcodeBox=null;
	}
}
