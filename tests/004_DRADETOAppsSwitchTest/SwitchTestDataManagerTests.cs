/*
 * Exercises SwitchTestDataManager's static storage of SwitchInfo records. InitializeDatabase opens
 * the store, AddSwitchInfo inserts, LoadHeadPage lists headers newest first, UpdateSwitchInfo
 * rewrites a record, LoadInfo reads one by Guid and DeleteInfo removes it. Counts are checked
 * against the count at the start, because the store may already hold records. Both records are
 * deleted and the connection is closed at the end, so the test leaves no rows behind.
 */
using System;
using DRADETO.Apps.SwitchTest;
using DRADETO.Core.Module;
using Xunit;

namespace Tests.SwitchTest
{
    public class SwitchTestDataManagerTests
    {
        [Fact]
        public void ResultIsStoredListedUpdatedAndDeletedById()
        {
            SwitchTestDataManager.InitializeDatabase();
            int before = SwitchTestDataManager.GetCount();
            var info = new SwitchInfo();
            info.Guid = Guid.NewGuid().ToString("N");
            info.Name = "S1";
            info.Operator = "Op";
            info.Note = string.Empty;
            info.StartTime = new DateTime(2026, 5, 4, 3, 2, 1);
            info.TestConfig = new SwitchTestConfig(20f, 150f, 0.2f, 1, 1, true, false, "°C");
            info.TestData.ChaSwitchData.Add(new SwitchPoint(SwitchStatus.Close, 100.2f));
            // A null entry stands for a leg with no switch action. It must come back as null
            // rather than be dropped, so later entries keep their leg positions.
            info.TestData.ChaSwitchData.Add(null);
            var other = new SwitchInfo();
            other.Guid = Guid.NewGuid().ToString("N");
            other.Name = "S2";

            SwitchTestDataManager.AddSwitchInfo(info);
            SwitchTestDataManager.AddSwitchInfo(other);
            Assert.Equal(before + 2, SwitchTestDataManager.GetCount());
            // Newest first.
            Assert.Equal(other.Guid, SwitchTestDataManager.LoadHeadPage(0, 1)[0].Guid);

            info.TestData.ChaSetpointEnable = true;
            info.TestData.ChaSetpoint = 100f;
            SwitchTestDataManager.UpdateSwitchInfo(info);
            SwitchInfo loaded = SwitchTestDataManager.LoadInfo(info.Guid);
            Assert.Equal("Op", loaded.Operator);
            Assert.Equal(info.StartTime, loaded.StartTime);
            Assert.Equal(1, loaded.TestConfig.Stroke);
            Assert.Equal(100.2f, loaded.TestData.ChaSwitchData[0].SwitchValue);
            Assert.Null(loaded.TestData.ChaSwitchData[1]);
            Assert.True(loaded.TestData.ChaSetpointEnable);

            SwitchTestDataManager.DeleteInfo(info.Guid);
            // Loading a deleted Guid returns null rather than throwing, and the other record is
            // left in place.
            Assert.Null(SwitchTestDataManager.LoadInfo(info.Guid));
            Assert.NotNull(SwitchTestDataManager.LoadInfo(other.Guid));
            Assert.Equal(before + 1, SwitchTestDataManager.GetCount());
            SwitchTestDataManager.DeleteInfo(other.Guid);
            SwitchTestDataManager.ConnectionClose();
        }
    }
}
