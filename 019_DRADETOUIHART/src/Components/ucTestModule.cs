/*
 * Shows the name, image, formatted reading and unit of one ElectricalChannel. Assigning Channel
 * detaches the old channel's handlers and redraws at once, but leaves the panel unsubscribed.
 * RegisterEvents must then be called for the panel to follow value and unit changes. Both events
 * lead to the same full redraw through UIHelper.UIThread. Dispose detaches the handlers.
 */
using System;
using System.Drawing;

using DRADETO.Core.Module;
using DRADETO.Module.Electric;
using DRADETO.Resources;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.OS;

namespace DRADETO.UI.HART.Components
{
    /// <summary>
    /// Panel showing the live reading the calibrator measures on an electrical channel (the loop
    /// current of a HART transmitter), with its unit.
    /// </summary>
    public class ucTestModule : ucUserControl
    {
        private ucLabel lblTitle;
        private ucNumericLabel lblValue;
        private ucLabel lblUnit;
        /// <summary>
        /// Null means the labels are cleared and no events are subscribed.
        /// </summary>
        private ElectricalChannel _Channel = null;
        /// <summary>
        /// True while handlers are attached to _Channel; it keeps RegisterEvents and
        /// UnregisterEvents from adding or removing them twice.
        /// </summary>
        private bool _Registered = false;

        public ucTestModule()
        {
            SuspendLayout();
            lblTitle = new ucLabel();
            lblValue = new ucNumericLabel();
            lblUnit = new ucLabel();

            lblTitle.Font = new Font("Lucida Sans Unicode", 12F);
            lblTitle.Location = new Point(4, 2);
            lblTitle.Size = new Size(263, 30);
            lblValue.Font = new Font("Arial Narrow", 36F, FontStyle.Bold);
            lblValue.Location = new Point(5, 95);
            lblValue.Size = new Size(200, 55);
            lblUnit.Font = new Font("Lucida Sans Unicode", 14F);
            lblUnit.Location = new Point(210, 95);
            lblUnit.Size = new Size(55, 40);

            Controls.Add(lblTitle);
            Controls.Add(lblValue);
            Controls.Add(lblUnit);
            BackColor = ThemesManager.Theme.BackColor;
            Size = new Size(270, 155);
            ResumeLayout(false);
        }

        /// <summary>
        /// Unit shown beside the value; null shows the channel's own unit.
        /// </summary>
        public Unit DisplayUnit { get; set; }

        /// <summary>
        /// The channel whose reading is shown.
        /// </summary>
        public ElectricalChannel Channel
        {
            get { return _Channel; }
            set
            {
                // The old channel is unsubscribed before it is replaced, so its events stop
                // reaching this panel. The new channel is only followed after RegisterEvents is
                // called again.
                UnregisterEvents();
                _Channel = value;
                ShowReading();
            }
        }

        /// <summary>
        /// Follows the channel's reading and unit from now on.
        /// </summary>
        public void RegisterEvents()
        {
            // Does nothing without a channel or when the handlers are already attached.
            if (_Channel == null || _Registered) return;
            _Channel.OnPVValueChanged += Channel_OnPVValueChanged;
            _Channel.OnPVUnitChanged += Channel_OnPVUnitChanged;
            _Registered = true;
        }

        private void UnregisterEvents()
        {
            // Same guard, so calling this without a registration is harmless.
            if (_Channel == null || !_Registered) return;
            _Channel.OnPVValueChanged -= Channel_OnPVValueChanged;
            _Channel.OnPVUnitChanged -= Channel_OnPVUnitChanged;
            _Registered = false;
        }

        private void Channel_OnPVValueChanged(IChannel ch, params double[] value)
        {
            UIHelper.UIThread(this, ShowReading);
        }

        private void Channel_OnPVUnitChanged(IChannel ch, Unit unit)
        {
            // A unit change leads to the same full redraw as a value change.
            UIHelper.UIThread(this, ShowReading);
        }

        private void ShowReading()
        {
            // Without a channel every label is emptied, including the title.
            if (_Channel == null)
            {
                lblTitle.Text = string.Empty;
                lblValue.Text = string.Empty;
                lblUnit.Text = string.Empty;
                return;
            }
            lblTitle.Image = _Channel.Image;
            lblTitle.Text = _Channel.Name;
            // The value always uses the channel's own formatted text; DisplayUnit only changes the
            // unit label beside it.
            lblValue.Text = _Channel.PVText;
            lblUnit.Text = DisplayUnit != null ? DisplayUnit.Name : _Channel.UnitName;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                UnregisterEvents();
            base.Dispose(disposing);
        }
    }
}
