using System;
using System.Collections.Generic;
using System.IO;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.SensorLib;
using SelreFen.SensorLib.DataAccess;
using SelreFen.SensorLib.Enums;
using SelreFen.SensorLib.Sensors;
using Xunit;

namespace Tests.SensorLib
{
    [Collection("Sensor library file")]
    public class TableUUTSensorTests
    {
        public TableUUTSensorTests()
        {
            TableUUTSensor.DataSource = Path.Combine(Path.GetTempPath(), "UUTSensor-" + Guid.NewGuid().ToString("N") + ".db");
        }

        [Fact]
        public void SavedRtdSensorIsFoundAgain()
        {
            RTDSensor sensor = new RTDSensor(Guid.NewGuid(), "Probe A", DateTime.Today, 365, "SN-7", "note", 100.02, RTD.Pt100_385);
            Assert.True(TableUUTSensor.AddSensor(sensor));

            List<TemperatureSensorInfo> found = TableUUTSensor.GetSensorInfo(new SearchCondition { SearchAll = false, IsReadOnlyEnable = true, IsReadOnly = false, SensorString = "probe a" });
            Assert.Single(found);
            Assert.Equal(SensorType.RTD, found[0].Type);

            RTDSensor back = TableUUTSensor.GetSensor(found[0].Id) as RTDSensor;
            Assert.NotNull(back);
            Assert.Equal(100.02, back.R0);
            Assert.Equal("Pt100(385)", back.BaseSensorName);
            Assert.Equal(DateTime.Today.AddDays(365), back.NextCalDate);
            Assert.Equal(sensor.Id, TableUUTSensor.GetSensor("Probe A", "sn-7", SensorType.Rtd, false).Id);

            back.R0 = 99.98;
            Assert.True(TableUUTSensor.UpdateSensor(back));
            Assert.Equal(99.98, ((RTDSensor)TableUUTSensor.GetSensor(sensor.Id)).R0);

            Assert.Equal(1, TableUUTSensor.DeleteSensors(new string[] { sensor.Id.ToString() }));
            Assert.Null(TableUUTSensor.GetSensor(sensor.Id));
        }

        [Fact]
        public void SearchFiltersByKindAndReadOnlyFlag()
        {
            TableUUTSensor.AddSensor(new RTDSensor(Guid.NewGuid(), "User", DateTime.Today, 365, "1", string.Empty, 100, RTD.Pt100_385, false));
            TableUUTSensor.AddSensor(new SPRTSensor { Id = Guid.NewGuid(), Name = "Smart", SN = "2", IsReadOnly = true });

            SearchCondition smart = new SearchCondition { SearchAll = false, IsReadOnlyEnable = true, IsReadOnly = true };
            smart.Types.Add(SensorType.SPRTS);
            Assert.Equal("Smart", Assert.Single(TableUUTSensor.GetSensorInfo(smart)).Name);

            SearchCondition rtds = new SearchCondition { SearchAll = false };
            rtds.Types.Add(SensorType.RTD);
            Assert.Equal("User", Assert.Single(TableUUTSensor.GetSensorInfo(rtds)).Name);

            Assert.Equal(2, TableUUTSensor.GetSensorInfo().Count);
            TableUUTSensor.FactoryReset();
            Assert.Empty(TableUUTSensor.GetSensorInfo());
        }
    }
}
