/*
 * Shows an instruction message and picture for the temperature field check step. Its next button
 * opens TemperatureFieldManualCalForm modally and passes on the role, save flag, setpoints and
 * control flag given to this form. An OK or Cancel from that dialog is copied to this form's
 * DialogResult, which closes this form with the same result; any other result leaves it open.
 */
#region Using directives

using System;
using System.Text;

using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using DRADETO.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.Core;
using DRADETO.Core.Module;
using System.Drawing.Imaging;
using DRADETO.Resources;
using SelreFen.IO.Log;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using SelreFen.Application.Core;

#endregion
namespace DRADETO.UI.Setup.Service.ControllerCal
{
    public class TemperatureFieldCalCheckForm : ucForm
    {
        #region Members
        private Controller controller = Controller.Entity;
        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }
        private CalibrationRole Role = CalibrationRole.OperatingMode;
        ucLabel lblMessage = null;
        ucPictureBox pbInfoImage = null;
        private bool isCaled = false;
        TemperatureUnit sysUnit = TemperatureUnit.C;
        bool isSave = false;
        float[] setpoints = new float[] { };
        bool _isNeedControl = false;
        Font titleFont = new Font("Lucida Sans Unicode", 16f, FontStyle.Regular);
        Color valueColor = ThemesManager.Theme.InfoTextClr;

        private System.ComponentModel.IContainer components = null;
        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.Windows.Forms.ucPanel panel;
        #endregion

        #region Constructor
        /// <summary>
        /// The arguments are stored first because GotManualCal forwards them; the label and picture
        /// are created in code and parented to the panel under the title bar.
        /// </summary>
        public TemperatureFieldCalCheckForm(CalibrationRole role, bool isSave, float[] setpoints, bool isNeedControl)
        {
            InitializeComponent();
            sysUnit = controller.TemperatureUnit;
            this.isSave = isSave;
            this.setpoints = setpoints;
            this._isNeedControl = isNeedControl;

            this.SuspendLayout();
            
            lblMessage = new ucLabel();
            this.lblMessage.Visible = true;
            this.lblMessage.Parent = this.panel;
            this.lblMessage.Font = this.titleFont;
            this.lblMessage.Alignment = Alignment.Top;
            this.lblMessage.Location = new Point(5, 5);
            this.lblMessage.Size = new Size(530, 50);
            this.lblMessage.Text = StringsManager.GetString("DRADETO_Calibration_TempField_TmInfo");

            pbInfoImage = new ucPictureBox();
            pbInfoImage.Location = new System.Drawing.Point(75, 65);
            pbInfoImage.Name = "pbImage";
            pbInfoImage.Size = new System.Drawing.Size(380, 300);
            pbInfoImage.TabIndex = 3;
            pbInfoImage.Parent = this.panel;
            pbInfoImage.Image = ImagesManager.AxialHomogeneityCalMessage;
            
            this.Role = role;

            // None keeps a tap on the button from closing the form by itself; the form closes only
            // through GotManualCal.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Image = DRADETO.Resources.ImagesManager.AutoStep_NextStep;
            toolBar.BottomButton.Tapped += new EventHandler(btnManualCal_Click);

            this.ResumeLayout(false);
        }

        #endregion

        #region Private Methods
        private void TemperatureFieldCalCheckForm_Load(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// The isSave parameter is what the click handler passes, which is the field of the same
        /// name.
        /// </summary>
        private void GotManualCal(bool isSave)
        {
            string issueText = String.Empty;
            using (TemperatureFieldManualCalForm f = new TemperatureFieldManualCalForm(Role, 60f, isSave, setpoints, _isNeedControl))
            {
                f.Title = StringsManager.GetString("DRADETO_Calibration_TempField_ManualCal");
                DialogResult result = f.ShowDialog();
                // Setting DialogResult on a form shown with ShowDialog closes it, so the caller
                // sees the same outcome as the manual calibration dialog returned.
                if (result == DialogResult.OK)
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                }
                else if(result == DialogResult.Cancel)
                {
                    DialogResult = DialogResult.Cancel;
                }
            }
        }
        private void btnManualCal_Click(object sender, EventArgs e)
        {
            GotManualCal(isSave);
        }
        #endregion
        #region Windows Form Designer generated code
        /// <summary>
        /// Disposes the designer container, if one was created, before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a 640×480 borderless form: a title bar at the top, a tool bar docked right from
        /// x 540, and a 540×425 scrolling panel starting 55 pixels down that holds the controls
        /// added in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.panel = new DRADETO.Windows.Forms.ucPanel();
            this.SuspendLayout();
            // titleBar
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            this.titleBar.HomeButtonVisible = true;
            // toolBar
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.All;
            // panel
            this.panel.AutoScroll = true;
            this.panel.Location = new System.Drawing.Point(0, 55);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(540, 425);
            // TemperatureFieldCalCheckForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.panel);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TemperatureFieldCalCheckForm";
            this.Text = "DRADETO_Setup_TemperatureFieldCalCheckForm";
            this.Load += new System.EventHandler(this.TemperatureFieldCalCheckForm_Load);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
