/*
 * Shows the block temperature of the shared Controller.Entity in the trim unit. For two-point
 * trims it also shows the control point and a start/stop button. InitializeControl stores the unit
 * and control point, sets the button image from the current control state and subscribes once to
 * the controller's value and status events. Those events redraw the reading or the button image
 * through UIHelper.UIThread. The button converts the control point from the trim unit into the
 * controller's unit and sets it as the target, or ends control while the block is controlled.
 * Dispose removes the subscriptions.
 */
using System;
using System.Drawing;

using DRADETO.Core;
using DRADETO.Core.Module;
using DRADETO.Module.Controller;
using DRADETO.Resources;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.OS;

namespace DRADETO.UI.HART.Components
{
    /// <summary>
    /// Reference side of a sensor trim: the block temperature in the trim unit and, for two-point
    /// trims, the control point with a button that drives the block to it or stops control.
    /// </summary>
    public class ucSensorTrimRefChannelControl : ucUserControl
    {
        private ucLabel lblTitle;
        private ucLabel lblTargetValue;
        private ucButton btnControl;
        private ucNumericLabel lblValue;
        private ucLabel lblUnit;
        /// <summary>
        /// The one controller instance that every reading and command of this control goes through.
        /// </summary>
        private Controller controller = Controller.Entity;
        /// <summary>
        /// Control point in the trim unit. It stays NaN until InitializeControl sets it, and a NaN
        /// point keeps the target label and the button hidden.
        /// </summary>
        private float controlPoint = float.NaN;
        /// <summary>
        /// Guards the event subscriptions so that repeated InitializeControl calls add each handler
        /// only once.
        /// </summary>
        private bool initialized = false;

        public ucSensorTrimRefChannelControl()
        {
            SuspendLayout();
            lblTitle = new ucLabel();
            lblTargetValue = new ucLabel();
            btnControl = new ucButton();
            lblValue = new ucNumericLabel();
            lblUnit = new ucLabel();

            lblTitle.Font = new Font("Lucida Sans Unicode", 12F);
            lblTitle.Location = new Point(4, 2);
            lblTitle.Size = new Size(530, 30);
            lblTargetValue.Font = new Font("Lucida Sans Unicode", 14F);
            lblTargetValue.Location = new Point(5, 40);
            lblTargetValue.Size = new Size(300, 40);
            lblTargetValue.Image = ImagesManager.MainScreen_SetPoint;
            // Hidden until InitializeControl decides whether a control point is shown.
            lblTargetValue.Visible = false;
            btnControl.Location = new Point(480, 40);
            btnControl.Size = new Size(53, 50);
            btnControl.Image = ImagesManager.Start;
            btnControl.Visible = false;
            btnControl.Tapped += new EventHandler(btnControl_Click);
            lblValue.Font = new Font("Arial Narrow", 36F, FontStyle.Bold);
            lblValue.Location = new Point(140, 110);
            lblValue.Size = new Size(200, 55);
            lblUnit.Font = new Font("Lucida Sans Unicode", 14F);
            lblUnit.Location = new Point(345, 110);
            lblUnit.Size = new Size(80, 40);

            Controls.Add(lblTitle);
            Controls.Add(lblTargetValue);
            Controls.Add(btnControl);
            Controls.Add(lblValue);
            Controls.Add(lblUnit);
            BackColor = ThemesManager.Theme.BackColor;
            Size = new Size(538, 180);
            ResumeLayout(false);
        }

        /// <summary>
        /// Unit the reference temperature is shown in.
        /// </summary>
        public TemperatureUnit ConformTrimUnit { get; set; }

        /// <summary>
        /// Starts showing the block temperature in unit; with showControlPoint the control point
        /// and the control button are shown too.
        /// </summary>
        public void InitializeControl(TemperatureUnit unit, float controlPoint, bool showControlPoint)
        {
            ConformTrimUnit = unit;
            this.controlPoint = controlPoint;
            lblTitle.Image = controller.Image;
            lblTitle.Text = controller.Name;
            // Without a trim unit the controller's own unit is shown; ShowReading also skips
            // conversion in that case.
            lblUnit.Text = unit != null ? unit.Name : controller.UnitName;

            // Both the flag and a real number are needed: a NaN controlPoint hides the point and
            // the button even when showControlPoint is true.
            bool show = showControlPoint && !float.IsNaN(controlPoint);
            lblTargetValue.Visible = show;
            btnControl.Visible = show;
            if (show)
                lblTargetValue.Text = TextConverter.Format(controlPoint, controller.Decimals);
            // Set from the controller's present state here; later changes arrive through
            // OnControllingStatusChanged.
            btnControl.Image = controller.IsControlling ? ImagesManager.Stop : ImagesManager.Start;

            if (!initialized)
            {
                controller.OnPVValueChanged += Controller_OnPVValueChanged;
                controller.OnControllingStatusChanged += Controller_OnControllingStatusChanged;
                initialized = true;
            }
            ShowReading();
        }

        private void Controller_OnPVValueChanged(IChannel ch, params double[] value)
        {
            UIHelper.UIThread(this, ShowReading);
        }

        private void Controller_OnControllingStatusChanged(Controller sender, ControlStatus status)
        {
            UIHelper.UIThread(this, delegate
            {
                // Every status other than None counts as controlling, so the button then offers
                // Stop.
                btnControl.Image = status == ControlStatus.None ? ImagesManager.Start : ImagesManager.Stop;
            });
        }

        private void ShowReading()
        {
            double pv = controller.PV;
            // The reading is converted from the controller's unit to the trim unit, for example
            // 100 °C shows as 212 when the trim unit is °F.
            if (ConformTrimUnit != null && controller.Unit != null)
                pv = Unit.Convert(pv, controller.Unit, ConformTrimUnit);
            lblValue.Text = TextConverter.Format(pv, controller.Decimals);
        }

        /// <summary>
        /// Stops control while the block is controlled, else drives it to the control point.
        /// </summary>
        private void btnControl_Click(object sender, EventArgs e)
        {
            if (controller.IsControlling)
            {
                // While control runs, a tap only calls SetMeasure and sends no target.
                controller.SetMeasure();
                return;
            }
            double target = controlPoint;
            if (ConformTrimUnit != null && controller.Unit != null)
                target = Unit.Convert(target, ConformTrimUnit, controller.Unit);
            // A refused target only plays the error sound; the button image changes only through
            // the status event.
            if (!controller.SetTargetValue(target))
                Sound.Error();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && initialized)
            {
                // The shared controller would otherwise keep references to this control and call
                // its handlers after disposal.
                controller.OnPVValueChanged -= Controller_OnPVValueChanged;
                controller.OnControllingStatusChanged -= Controller_OnControllingStatusChanged;
                initialized = false;
            }
            base.Dispose(disposing);
        }
    }
}
