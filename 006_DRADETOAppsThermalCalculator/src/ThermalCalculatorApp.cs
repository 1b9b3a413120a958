/*
 * Wraps the thermal calculator as an application: a localized name and an icon for display, a
 * modal calculator window on open, and a factory restore that resets the ThermalSettings sensor
 * fields to Pt100 385 RTD defaults.
 */
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Apps.AppBase;
using DRADETO.Core;
using DRADETO.Resources;
using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature.RTDS;

namespace DRADETO.Apps.ThermalCalculator
{
    public class ThermalCalculatorApp : ApplicationBase
    {
        #region ApplicationBase Implementations

        public override string AppName
        {
            get { return StringsManager.GetString("DRADETO_Applications_ThermalCalculator"); }
        }

        public override Image AppImage
        {
            get { return ImagesManager.ThermalCalculator; }
        }

        public override void Open()
        {
            // ShowDialog blocks until the window closes, and the using block then disposes the
            // form.
            using (ThermalCalculatorForm form = new ThermalCalculatorForm())
            {
                form.ShowDialog();
            }
        }

        public override void FactoryRestore(Roles role)
        {
            // The role argument is not read, so every role gets the same sensor defaults.
            ThermalSettings.iSensorType = 1;
            ThermalSettings.SensorName = RTD.Pt100_385.Name;
        }

        #endregion
    }
}
