/*
 * Shows live calibration readings from the controller and refreshes every field each time the
 * controller raises a PV value change. The constructor attaches the handler. The handler ignores
 * the channel and values it is given and reads LiveData.CalibrationData instead, formatting the
 * values through UIHelper.UIThread. That helper's second delegate detaches the handler.
 */
using System.Windows.Forms;
using DRADETO.Core.Module;
using DRADETO.Module.Electric;
using SelreFen.Conversion;
using SelreFen.OS;
using DRADETO.Module.Controller;
using DRADETO.Wlan.WIFI.Lrd;
using DRADETO.Windows.Forms;
using SelreFen.Comm;
using SelreFen.Resources;

namespace DRADETO.UI.Setup.Service.Update.ControllingInfo
{
    public partial class CalibrationInfoForm : ucForm
    {
        public CalibrationInfoForm()
        {
            InitializeComponent();

            this.SuspendLayout();

            // Removing the handler before adding it means this instance is attached only once.
            Controller.Entity.OnPVValueChanged -= Entity_OnPVValueChanged;
            Controller.Entity.OnPVValueChanged += Entity_OnPVValueChanged;

            this.ResumeLayout(false);
        }

        private int _temDecimals = 4;
        /// <summary>
        /// Every reading except ADId is formatted with this many decimals.
        /// </summary>
        private int _elecDecimals = 6;

        void Entity_OnPVValueChanged(IChannel ch, params double[] value)
        {
            UIHelper.UIThread(this, () =>
             {
                 this.liResistance.TailText = TextConverter.Format(DRADETO.Module.Controller.LiveData.CalibrationData.Resistance, _elecDecimals, false);
                 this.liMilliVoltage.TailText = TextConverter.Format(DRADETO.Module.Controller.LiveData.CalibrationData.MilliVoltage, _elecDecimals, false);
                 this.liResistanceRaw.TailText = TextConverter.Format(DRADETO.Module.Controller.LiveData.CalibrationData.ResistanceRaw, _elecDecimals, false);
                 this.liMilliVoltageRaw.TailText = TextConverter.Format(DRADETO.Module.Controller.LiveData.CalibrationData.MilliVoltageRaw, _elecDecimals, false);
                 this.liACVoltRaw.TailText = TextConverter.Format(DRADETO.Module.Controller.LiveData.CalibrationData.ACVoltRaw, _elecDecimals, false);
                 // ADId is shown as plain text without decimal formatting.
                 this.liADId.TailText = DRADETO.Module.Controller.LiveData.CalibrationData.ADId.ToString();
                 this.liCurrent.TailText = TextConverter.Format(DRADETO.Module.Controller.LiveData.CalibrationData.Current, _elecDecimals, false);
                 this.liRTDOffset.TailText = TextConverter.Format(DRADETO.Module.Controller.LiveData.CalibrationData.RTDOffset, _elecDecimals, false);
             },
                () =>
                {
                    // This is the only place the form detaches from OnPVValueChanged.
                    Controller.Entity.OnPVValueChanged -= Entity_OnPVValueChanged;
                });
        }
    }
}
