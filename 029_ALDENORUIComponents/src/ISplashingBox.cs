using System;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Components
{
    /// <summary>
    /// A box shown without blocking while the caller works on, e.g. while a setting is sent to a
    /// device: one at a time (Entity), opened by ShowBox and closed by CloseBox.
    /// </summary>
    public class ISplashingBox : ucForm
    {
        private static ISplashingBox entity;
        private readonly ucLabel lblCaption;
        private readonly ucLabel lblMessage;
        private readonly ucAnimation animation;

        private ISplashingBox(string message, string caption)
        {
            SuspendLayout();
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            TopMost = true;
            ClientSize = new Size(440, 200);
            BackColor = ThemesManager.Theme.BackColor;
            Border = true;
            Name = "ISplashingBox";

            lblCaption = new ucLabel();
            lblCaption.Name = "lblCaption";
            lblCaption.Location = new Point(2, 2);
            lblCaption.Size = new Size(436, 44);
            lblCaption.Padding = new Padding(10, 0, 10, 0);
            lblCaption.BackColor = ThemesManager.Theme.LableTitleBackColor;
            lblCaption.ForeColor = ThemesManager.Theme.LableTitleForeColor;
            lblCaption.Font = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Bold);
            lblCaption.Text = caption ?? string.Empty;

            animation = new ucAnimation(ImagesManager.Loadings);
            animation.Name = "animation";
            animation.Location = new Point(10, 80);
            animation.Size = new Size(60, 60);
            animation.TransParent = true;

            lblMessage = new ucLabel();
            lblMessage.Name = "lblMessage";
            lblMessage.Location = new Point(80, 54);
            lblMessage.Size = new Size(350, 136);
            lblMessage.Font = new Font(FontFamily.GenericSansSerif, 12f, FontStyle.Regular);
            lblMessage.ForeColor = ThemesManager.Theme.HighlightTextClr;
            lblMessage.Wrapped = true;
            lblMessage.TransParent = true;
            lblMessage.Text = message ?? string.Empty;

            Controls.Add(lblCaption);
            Controls.Add(animation);
            Controls.Add(lblMessage);
            ResumeLayout(false);
        }

        /// <summary>
        /// The box now open, or null.
        /// </summary>
        public static ISplashingBox Entity
        {
            get { return entity; }
        }

        /// <summary>
        /// The message shown.
        /// </summary>
        public string Message
        {
            get { return lblMessage.Text; }
            set { lblMessage.Text = value; lblMessage.Refresh(); }
        }

        /// <summary>
        /// Opens the box over the owner (any open box is closed first) and draws it at once.
        /// </summary>
        public static void ShowBox(Form owner, string message, string caption)
        {
            CloseBox();
            entity = new ISplashingBox(message, caption);
            if (owner != null)
                entity.Show(owner);
            else
                entity.Show();
            entity.Refresh();
        }

        /// <summary>
        /// Closes the open box, if any.
        /// </summary>
        public static void CloseBox()
        {
            ISplashingBox box = entity;
            entity = null;
            if (box != null)
            {
                box.Close();
                box.Dispose();
            }
        }
    }
}
