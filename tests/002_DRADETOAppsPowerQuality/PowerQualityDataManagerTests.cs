/*
 * Checks the power quality store's add, count, page, load and delete calls, and that the app reads
 * the same records after the manager's connection is closed. Each test opens the database, counts
 * relative to what is already stored, and removes the records it added.
 */
using System;
using DRADETO.Apps.PowerQuality;
using Xunit;

namespace Tests.PowerQuality
{
    public class PowerQualityDataManagerTests
    {
        /// <summary>
        /// A fresh Guid per record keeps tests from colliding with stored rows; only the voltage
        /// varies.
        /// </summary>
        private static PowerInfo NewInfo(float voltage)
        {
            var info = new PowerInfo();
            info.Guid = Guid.NewGuid().ToString("N");
            info.RecordDate = new DateTime(2026, 1, 2, 3, 4, 5);
            info.SupplyVoltage = voltage;
            info.SupplyCurrent = 1.5f;
            info.ACFrequency = 50f;
            return info;
        }

        [Fact]
        public void RecordIsListedShownAndDeletedById()
        {
            PowerQualityDataManager.InitializeDatabase();
            int before = PowerQualityDataManager.GetCount();
            PowerInfo first = NewInfo(229.5f);
            PowerInfo second = NewInfo(231f);
            PowerQualityDataManager.AddPowerInfo(first);
            PowerQualityDataManager.AddPowerInfo(second);
            Assert.Equal(before + 2, PowerQualityDataManager.GetCount());
            // Page 0 of size 1 holds the record added last, although both carry the same
            // RecordDate.
            Assert.Equal(second.Guid, PowerQualityDataManager.LoadHeadPage(0, 1)[0].Guid);

            PowerInfo shown = PowerQualityDataManager.LoadInfo(first.Guid);
            Assert.Equal(229.5f, shown.SupplyVoltage);
            Assert.Equal(first.RecordDate, shown.RecordDate);

            PowerQualityDataManager.DeleteInfo(first.Guid);
            // A deleted id loads as null while the other record remains.
            Assert.Null(PowerQualityDataManager.LoadInfo(first.Guid));
            Assert.NotNull(PowerQualityDataManager.LoadInfo(second.Guid));
            Assert.Equal(before + 1, PowerQualityDataManager.GetCount());
            PowerQualityDataManager.DeleteInfo(second.Guid);
            PowerQualityDataManager.ConnectionClose();
        }

        [Fact]
        public void TheAppCountsGivesAndDeletesRecordsOnItsOwnConnection()
        {
            PowerQualityDataManager.InitializeDatabase();
            PowerInfo info = NewInfo(220f);
            PowerQualityDataManager.AddPowerInfo(info);
            // Closed before the app is used, so the app's queries run on its own connection.
            PowerQualityDataManager.ConnectionClose();

            var app = new PowerQualityApp();
            int count = app.GetDatasCount();
            Assert.Contains(info.Guid, app.GetDataConfigInfo(0));
            app.DeleteData(info.Guid);
            Assert.Equal(count - 1, app.GetDatasCount());
            // An index past the end gives an empty string.
            Assert.Equal(string.Empty, app.GetDataConfigInfo(count + 5));
        }
    }
}
