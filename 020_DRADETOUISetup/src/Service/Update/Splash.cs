/*
 * Borderless, top-most splash form showing a message label and a loading animation. Entity lazily
 * creates and shows one shared instance. CloseBox closes it and clears the reference, so the next
 * Entity access builds a new form. Forms made directly through the public constructors are not
 * tracked by Entity or CloseBox.
 */
using DRADETO.Resources;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Setup.Service.Update
{
    public class Splash : ucForm
    {
        private System.ComponentModel.IContainer components = null;
        private DRADETO.Windows.Forms.ucLabel lblMessage;
        /// <summary>
        /// Shared instance for Entity and CloseBox; null when no shared splash exists.
        /// </summary>
        private static volatile Splash entity = null;

        /// <summary>
        /// 获取唯一实例
        /// </summary>
        public static Splash Entity
        {
            get
            {
                if (entity == null)
                {
                    entity = new Splash();
                    // Shown at creation, so merely reading Entity puts the splash on screen.
                    entity.Show();
                }
                return entity;
            }
        }

        private bool animated = false;
        /// <summary>
        /// The getter reports the animation control's visibility, not the animated field. The
        /// setter changes both only when the new value differs from the current visibility.
        /// </summary>
        public bool Animated
        {
            set
            {
                if (iLoadingBox1.Visible != value)
                {
                    iLoadingBox1.Visible = value;
                    this.animated = value;
                }
            }
            get { return iLoadingBox1.Visible; }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public Splash()
        {
            InitializeComponent();
            iLoadingBox1.Images = ImagesManager.Loadings;
            
        }

        public Splash(string message)
        {
            InitializeComponent();
            lblMessage.Text = message;
            iLoadingBox1.Images = ImagesManager.Loadings;
        }

        public void ShowMessage(string Message)
        {
            lblMessage.Text = Message;
        }

        public static void CloseBox()
        {
            if (entity != null)
            {
                entity.Close();
                // Reset to null so the next Entity access builds and shows a fresh form instead of
                // returning the closed one.
                entity = null;
            }
        }

        private DRADETO.Windows.Forms.ucAnimation iLoadingBox1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblMessage = new DRADETO.Windows.Forms.ucLabel();
            this.iLoadingBox1 = new DRADETO.Windows.Forms.ucAnimation();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
            this.lblMessage.Location = new System.Drawing.Point(5, 5);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(630, 360);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.TextOnly;
            this.lblMessage.Transparent = true;
            // 
            // iLoadingBox1
            // 
            this.iLoadingBox1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.iLoadingBox1.Location = new System.Drawing.Point(245, 370);
            this.iLoadingBox1.Name = "iLoadingBox1";
            this.iLoadingBox1.Size = new System.Drawing.Size(150, 30);
            this.iLoadingBox1.TabIndex = 1;
            // 
            // Splash
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.iLoadingBox1);
            this.Controls.Add(this.lblMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Splash";
            this.Text = "DRADETO_Setup_FormSplash";
            this.TopMost = true;
            this.ResumeLayout(false);

        }
    }
}
