/*
 * Shows a borderless message dialog: the constructor fills the title bar, message label and
 * picture box through the designer-file properties, and hides the picture box when no image is
 * given.
 */
using DRADETO.Windows.Forms;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;
using DRADETO.UI.Components;

namespace DRADETO.UI.Setup.Service.ControllerCal
{
    public partial class SettingMessageForm : ucForm
    {
     

        public SettingMessageForm(string title, string message, Image informationImg)
        {
            InitializeComponent();

            this.SuspendLayout();
            // Replaces the 9-point SimSun font set in InitializeComponent, so it must run after
            // that call.
            this.lblMessage.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F, System.Drawing.FontStyle.Regular);
            this.Title = title;
            this.Message = message;
            this.InfoImage = informationImg;
            if(informationImg == null)
                pbImage.Visible = false;
            this.ResumeLayout(false);
        }


    }
}
