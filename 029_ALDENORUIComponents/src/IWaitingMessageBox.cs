using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using DRADETO.Resources;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Components
{
    /// <summary>
    /// A box that shows a message and a busy animation while a piece of work runs on a background
    /// thread, and closes with the answer the work gives. With cancelable, a Cancel button closes
    /// it at once with Cancel (the work then finishes unseen). Work that throws answers Abort.
    /// </summary>
    public class IWaitingMessageBox : ucForm
    {
        /// <summary>
        /// The work done while the box shows; runs on a background thread.
        /// </summary>
        public delegate DialogResult BackgroundCallback(IWaitingMessageBox box);

        private readonly ucLabel lblCaption;
        private readonly ucLabel lblMessage;
        private readonly ucAnimation animation;
        private readonly BackgroundCallback callback;

        private IWaitingMessageBox(string message, string caption, bool cancelable, BackgroundCallback callback)
        {
            this.callback = callback;
            SuspendLayout();
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            ClientSize = new Size(440, 260);
            BackColor = ThemesManager.Theme.BackColor;
            Border = true;
            Name = "IWaitingMessageBox";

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
            lblMessage.Size = new Size(350, 130);
            lblMessage.Font = new Font(FontFamily.GenericSansSerif, 12f, FontStyle.Regular);
            lblMessage.ForeColor = ThemesManager.Theme.HighlightTextClr;
            lblMessage.Wrapped = true;
            lblMessage.TransParent = true;
            lblMessage.Text = message ?? string.Empty;

            Controls.Add(lblCaption);
            Controls.Add(animation);
            Controls.Add(lblMessage);
            if (cancelable)
            {
                ucButton btnCancel = new ucButton();
                btnCancel.Name = "btnCancel";
                btnCancel.Location = new Point(160, 196);
                btnCancel.Size = new Size(120, 50);
                btnCancel.Border = true;
                btnCancel.ForeColor = ThemesManager.Theme.HighlightTextClr;
                btnCancel.Font = new Font(FontFamily.GenericSansSerif, 12f, FontStyle.Bold);
                btnCancel.Text = StringsManager.GetString("DRADETO_Cancel");
                btnCancel.DialogResult = DialogResult.Cancel;
                Controls.Add(btnCancel);
            }
            ResumeLayout(false);
        }

        /// <summary>
        /// The message shown; may be set from the work's thread.
        /// </summary>
        public string Message
        {
            get { return lblMessage.Text; }
            set { lblMessage.UIThreadSafe(delegate { lblMessage.Text = value; }); }
        }

        /// <summary>
        /// Shows the box while the work runs and returns the work's answer.
        /// </summary>
        public static DialogResult Show(string message, string caption, BackgroundCallback callback)
        {
            return Show(message, caption, false, callback);
        }

        /// <summary>
        /// As Show; with cancelable the user may close the box with Cancel before the work ends.
        /// </summary>
        public static DialogResult Show(string message, string caption, bool cancelable, BackgroundCallback callback)
        {
            using (IWaitingMessageBox box = new IWaitingMessageBox(message, caption, cancelable, callback))
            {
                return box.ShowDialog();
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            ThreadPool.QueueUserWorkItem(delegate
            {
                DialogResult result;
                try
                {
                    result = callback != null ? callback(this) : DialogResult.OK;
                }
                catch (Exception)
                {
                    result = DialogResult.Abort;
                }
                UIThreadSafe(delegate
                {
                    if (Visible && DialogResult == DialogResult.None)
                        DialogResult = result;
                });
            });
        }
    }
}
