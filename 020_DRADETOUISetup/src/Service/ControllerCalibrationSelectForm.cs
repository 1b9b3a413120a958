/*
 * Shows the controller calibration menu and keeps live readings on it. The constructor subscribes
 * to the controller's PV-changed event, and each change refreshes the mV and resistance rows on
 * the UI thread. The RS row is read once at startup and again each time it is tapped. Resistance,
 * mV and sensor calibration each open as a modal dialog that is disposed when it closes. Closing
 * the form removes the event subscription that the constructor added.
 */
#region

using System;
using System.Drawing;
using DRADETO.Module.Controller;
using DRADETO.UI.Components;
using DRADETO.UI.Setup.Service.ControllerCal;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.OS;

#endregion

namespace DRADETO.UI.Setup.Service
{
    public class ControllerCalibrationSelectForm : ucForm
    {
        private ucToolBar toolBar;
        private ucTitleBar titleBar;
        private ucListItem liR;
        private ucListItem limV;
        private ucListItem liSensorCal;
        /// <summary>
        /// Replaced by the constructor argument and passed on to the resistance and mV calibration
        /// dialogs.
        /// </summary>
        private CalibrationRole Role = CalibrationRole.Engineer;
        private ucListItem liControlResistance;
        private ucListItem liControlmV;
        private ucListItem licorrRes;

        public ControllerCalibrationSelectForm(CalibrationRole role)
        {
            InitializeComponent();
            Role = role;

            // Subscribing here ties the form's lifetime to the controller event until the Closing
            // handler removes it.
            Controller.Entity.OnPVValueChanged += Entity_OnPVValueChanged;
            SuspendLayout();

            float value = float.NaN;
            // Fills the RS row with the comparison RTD value, formatted to 4 digits, before the
            // form is shown.
            Controller.Commands.GetComparisonRTDData(out value);
            licorrRes.TailText = TextConverter.Format(value, 4);
            ResumeLayout(false);
        }

        /// <summary>
        /// Runs on the thread that raises the event and ignores its arguments, reading the current
        /// values from LiveData.CalibrationData instead.
        /// </summary>
        void Entity_OnPVValueChanged(DRADETO.Core.Module.IChannel ch, params double[] value)
        {
            // Marshalled to the UI thread because the controls may only be changed there.
            UIHelper.UIThreadSafe(this, delegate
                                            {
                                                liControlmV.TailText =
                                                    TextConverter.Format(LiveData.CalibrationData.MilliVoltage,
                                                                         Module.Electric.ElectricitySettings.
                                                                             CurrentVoltageResolution);
                                                liControlResistance.TailText =
                                                    TextConverter.Format(LiveData.CalibrationData.Resistance,
                                                                         Module.Electric.ElectricitySettings.
                                                                             CurrentVoltageResolution);
                                            });
        }

        /// <summary>
        /// Opens resistance calibration modally for the current role, titled with this row's head
        /// text.
        /// </summary>
        private void liR_Click(object sender, EventArgs e)
        {
            using (ControllerProcessForm f = new ControllerProcessForm(CalItem.Resistance, Role))
            {
                f.Title = liR.HeadText;
                f.ShowDialog();
            }
        }

        /// <summary>
        /// Like liR_Click, but for mV calibration.
        /// </summary>
        private void limV_Click(object sender, EventArgs e)
        {
            using (ControllerProcessForm f = new ControllerProcessForm(CalItem.mV, Role))
            {
                f.Title = limV.HeadText;
                f.ShowDialog();
            }
        }


        /// <summary>
        /// Sensor calibration takes no role, unlike the other two dialogs.
        /// </summary>
        private void liSensorCal_Click(object sender, EventArgs e)
        {
            using (ControllerSensorCalForm f = new ControllerSensorCalForm())
            {
                f.Title = liSensorCal.HeadText;
                f.ShowDialog();
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Without this, the event would keep the closed form reachable and go on updating its
        /// disposed controls.
        /// </summary>
        private void ControllerCalibrationSelectForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Module.Controller.Controller.Entity.OnPVValueChanged -= Entity_OnPVValueChanged;
        }

        #region Public properties

        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private void InitializeComponent()
        {
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.liR = new DRADETO.Windows.Forms.ucListItem();
            this.limV = new DRADETO.Windows.Forms.ucListItem();
            this.liSensorCal = new DRADETO.Windows.Forms.ucListItem();
            this.liControlResistance = new DRADETO.Windows.Forms.ucListItem();
            this.liControlmV = new DRADETO.Windows.Forms.ucListItem();
            this.licorrRes = new DRADETO.Windows.Forms.ucListItem();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ((DRADETO.UI.Components.TitleButtons)((DRADETO.UI.Components.TitleButtons.None)));
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "";
            this.titleBar.HomeButtonVisible = true;
            // 
            // liR
            // 
            this.liR.HeadText = "Resistance calibration";
            this.liR.LocalizableHeadTextKeyword = "DRADETO_Calibration_ControlR";
            this.liR.Location = new System.Drawing.Point(5, 60);
            this.liR.Name = "liR";
            this.liR.Size = new System.Drawing.Size(530, 55);
            this.liR.TabIndex = 7;
            this.liR.Text = "ucListItem1";
            this.liR.Visible = false;
            this.liR.Tapped += new System.EventHandler(this.liR_Click);
            // 
            // limV
            // 
            this.limV.HeadText = "mV calibration";
            this.limV.LocalizableHeadTextKeyword = "DRADETO_Calibration_ControlmV";
            this.limV.Location = new System.Drawing.Point(5, 115);
            this.limV.Name = "limV";
            this.limV.Size = new System.Drawing.Size(530, 55);
            this.limV.TabIndex = 8;
            this.limV.Text = "ucListItem1";
            this.limV.Visible = false;
            this.limV.Tapped += new System.EventHandler(this.limV_Click);
            // 
            // liSensorCal
            // 
            this.liSensorCal.HeadText = "Sensor calibration";
            this.liSensorCal.LocalizableHeadTextKeyword = "DRADETO_Calibration_Sensor";
            this.liSensorCal.Location = new System.Drawing.Point(5, 170);
            this.liSensorCal.Name = "liSensorCal";
            this.liSensorCal.Size = new System.Drawing.Size(530, 55);
            this.liSensorCal.TabIndex = 10;
            this.liSensorCal.Text = "ucListItem1";
            this.liSensorCal.Visible = false;
            this.liSensorCal.Tapped += new System.EventHandler(this.liSensorCal_Click);
            // 
            // liControlResistance
            // 
            this.liControlResistance.HeadText = "R(Ω)";
            this.liControlResistance.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.Text;
            this.liControlResistance.LocalizableHeadTextKeyword = "";
            this.liControlResistance.Location = new System.Drawing.Point(5, 225);
            this.liControlResistance.Name = "liControlResistance";
            this.liControlResistance.Size = new System.Drawing.Size(530, 55);
            this.liControlResistance.TabIndex = 12;
            this.liControlResistance.Text = "ucListItem1";
            // 
            // liControlmV
            // 
            this.liControlmV.HeadText = "mV";
            this.liControlmV.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.Text;
            this.liControlmV.LocalizableHeadTextKeyword = "";
            this.liControlmV.Location = new System.Drawing.Point(5, 280);
            this.liControlmV.Name = "liControlmV";
            this.liControlmV.Size = new System.Drawing.Size(530, 55);
            this.liControlmV.TabIndex = 12;
            this.liControlmV.Text = "ucListItem1";
            // 
            // licorrRes
            // 
            this.licorrRes.HeadText = "RS(Ω)";
            this.licorrRes.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.Text;
            this.licorrRes.LocalizableHeadTextKeyword = "";
            this.licorrRes.Location = new System.Drawing.Point(5, 335);
            this.licorrRes.Name = "licorrRes";
            this.licorrRes.Size = new System.Drawing.Size(530, 55);
            this.licorrRes.TabIndex = 14;
            this.licorrRes.Text = "ucListItem1";
            this.licorrRes.Tapped += new System.EventHandler(this.licorrRes_Tapped);
            // 
            // ControllerCalibrationSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.licorrRes);
            this.Controls.Add(this.liControlmV);
            this.Controls.Add(this.liControlResistance);
            this.Controls.Add(this.liSensorCal);
            this.Controls.Add(this.limV);
            this.Controls.Add(this.liR);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ControllerCalibrationSelectForm";
            this.Text = "DRADETO_Setup_ControllerCalibration";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ControllerCalibrationSelectForm_Closing);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Tapping re-queries the controller, so the RS row can be refreshed on demand.
        /// </summary>
        private void licorrRes_Tapped(object sender, EventArgs e)
        {
            float value = float.NaN;
            Controller.Commands.GetComparisonRTDData(out value);
            licorrRes.TailText = TextConverter.Format(value, 4);
        }
    }

}
