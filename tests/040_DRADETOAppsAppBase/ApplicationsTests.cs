/*
 * Checks that the Applications registry holds exactly one thermal calculator app, enabled and with
 * no data, and that its factory restore resets the shared ThermalSettings. The ThermalSettings
 * collection keeps this test apart from others that change those settings.
 */
using System.Linq;
using DRADETO.Apps.AppBase;
using DRADETO.Apps.ThermalCalculator;
using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature.RTDS;
using Xunit;

namespace Tests.AppBase
{
    [Collection("ThermalSettings")]
    public class ApplicationsTests
    {
        [Fact]
        public void RegistryHoldsTheAppsAndFactoryRestoreReachesThem()
        {
            IApplication thermal = Applications.Apps.OfType<ThermalCalculatorApp>().Single();
            Assert.True(thermal.Enable);
            Assert.Equal(0, thermal.GetDatasCount());

            // These values differ from the defaults, so the asserts below can see the restore.
            ThermalSettings.iSensorType = 0;
            ThermalSettings.SensorName = "K";
            foreach (IApplication app in Applications.Apps.OfType<ThermalCalculatorApp>())
            {
                app.FactoryRestore(Roles.Technician);
            }
            Assert.Equal(1, ThermalSettings.iSensorType);
            Assert.Equal(RTD.Pt100_385.Name, ThermalSettings.SensorName);
        }
    }
}
