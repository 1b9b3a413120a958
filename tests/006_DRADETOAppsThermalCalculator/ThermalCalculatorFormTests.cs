/*
 * Checks ThermalCalculatorForm's conversions in both directions for an RTD and then a
 * thermocouple, chosen through ThermalSettings. 100 °C is first converted to the system
 * temperature unit, so the checks hold whatever unit is configured. The form picks up sensor
 * changes made after it was built. The collection attribute keeps tests that share these static
 * settings from running at the same time.
 */
using DRADETO.Apps.ThermalCalculator;
using DRADETO.Core.Settings;
using SelreFen.Formulae.Temperature.RTDS;
using Xunit;

namespace Tests.ThermalCalculator
{
    [Collection("ThermalSettings")]
    public class ThermalCalculatorFormTests
    {
        [Fact]
        public void ConvertsBetweenTemperatureAndSensorSignal()
        {
            ThermalSettings.iSensorType = 1;
            ThermalSettings.SensorName = RTD.Pt100_385.Name;
            double hundred = SystemSettings.SystemTemperatureUnit.ConvertFromCelsius(100.0);
            using (var form = new ThermalCalculatorForm())
            {
                // A Pt100 with the 0.00385 curve reads about 138.5055 Ω at 100 °C.
                Assert.Equal(138.5055, form.ToElectrical(hundred), 2);
                Assert.Equal(hundred, form.ToTemperature(138.5055), 2);

                ThermalSettings.iSensorType = 0;
                ThermalSettings.SensorName = "K";
                // Type K gives about 4.096 mV at 100 °C, and the reverse conversion is checked
                // only to one decimal place.
                Assert.Equal(4.096, form.ToElectrical(hundred), 2);
                Assert.Equal(hundred, form.ToTemperature(4.096), 1);
            }
        }
    }
}
