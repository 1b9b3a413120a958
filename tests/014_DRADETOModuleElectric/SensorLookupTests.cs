/*
 * Covers the lookup of the temperature sensors behind RTD and CJC channels. A sensor saved through
 * TableUUTSensor is found by name and serial, and unknown names fall back to the built-in curves.
 * The sensor's nominal resistance picks the measuring range, and the CJC channel converts its
 * Pt100 resistance.
 */
using System;
using System.IO;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Enums;
using DRADETO.Module.Electric.Parameters;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.SensorLib.DataAccess;
using SelreFen.SensorLib.Sensors;
using Xunit;

namespace Tests.ModuleElectric
{
    /// <summary>
    /// Tests that set the static TableUUTSensor.DataSource share this collection, so they never run
    /// at once and swap each other's file.
    /// </summary>
    [Collection("Sensor library file")]
    public class SensorLookupTests
    {
        [Fact]
        public void RtdChannelFindsASensorSavedInTheLibrary()
        {
            // A new temporary file per test keeps sensors saved by other tests out of the lookup.
            TableUUTSensor.DataSource = Path.Combine(Path.GetTempPath(), "UUTSensor-" + Guid.NewGuid().ToString("N") + ".db");
            TableUUTSensor.AddSensor(new RTDSensor(Guid.NewGuid(), "Probe 14", DateTime.Today, 365, "SN-14", string.Empty, 100.1, RTD.Pt100_385));

            TemperatureSensor sensor;
            // The serial is passed in lower case and still finds the record saved as "SN-14".
            RTDParams.GetSensorBySensorName("Probe 14", "sn-14", out sensor);
            RTD rtd = Assert.IsType<RTD>(sensor);
            Assert.Equal(100.1, rtd.R0);
            // The saved R0 scales the standard 385 curve: 100.1 × 1.385055 ≈ 138.644 Ω at 100 °C,
            // checked to four decimals.
            Assert.Equal(100.1 * 1.385055, rtd.ConvertToElectrical(100), 4);

            // Unknown names fall back to the built-in curve of that name, an empty name to Pt100(385).
            RTDParams.GetSensorBySensorName(RTD.Pt1000_385.Name, string.Empty, out sensor);
            Assert.Same(RTD.Pt1000_385, sensor);
            RTDParams.GetSensorBySensorName(string.Empty, string.Empty, out sensor);
            Assert.Same(RTD.Pt100_385, sensor);
        }

        [Fact]
        public void RangeFollowsTheSensorResistance()
        {
            // The nominal resistance decides the range: a 100 Ω sensor gets R400, while a 1000 Ω
            // sensor and the 4 kΩ resistance curve get R4k.
            Assert.Equal(SensorRanges.R400Range, new RTDParams(ChannelGroup.CHA, Wires.Four, RTD.Pt100_385).RangeType);
            Assert.Equal(SensorRanges.R4kRange, new RTDParams(ChannelGroup.CHA, Wires.Four, RTD.Pt1000_385).RangeType);
            Assert.Equal(SensorRanges.R4kRange, new RTDParams(ChannelGroup.CHA, Wires.Four, RTD.RTD_R4k).RangeType);
        }

        [Fact]
        public void CjcChannelConvertsPt100ResistanceToCelsius()
        {
            CJCChannel channel = new CJCChannel(ChannelGroup.CHA, "CJC");
            // A Pt100(385) reads 100 × (1 + 3.9083e-3 × 25 − 5.775e-7 × 625) ≈ 109.7347 Ω at 25
            // °C, so PVRaw must come out at 25.00.
            channel.SetProcessValues(109.7347, 0, 0);
            Assert.Equal(25.0, channel.PVRaw, 2);
        }
    }
}
