/*
 * Round-trips one step test result through the static StepTestDataManager and its shared database.
 * InitializeDatabase must run first; then the record is added, its note is changed through
 * UpdateStepTestResult, and it is read back by its key with LoadInfo. Counts are checked against
 * the count at the start, because the database may already hold rows. After ConnectionClose the
 * manager is expected to reopen its connection on the next load, so the test closes it again at
 * the end.
 */
using System;
using DRADETO.Apps.StepTest;
using Xunit;

namespace Tests.StepTest
{
    public class StepTestDataManagerTests
    {
        [Fact]
        public void ResultIsStoredUpdatedAndReadBack()
        {
            // The app opens the database when it opens and closes it when it ends.
            StepTestDataManager.InitializeDatabase();
            // A 20-character key cut from a hyphen-free GUID, so each run adds a distinct record.
            string guid = Guid.NewGuid().ToString("N").Substring(0, 20);
            int before = StepTestDataManager.GetCount();
            StepTestResult result = new StepTestResult(guid, "Operator A", "first", new DateTime(2026, 3, 1, 10, 20, 30),
                new ConfigurationInfo("°C", false, string.Empty, true, "mA", false, string.Empty), new TestData(true));

            StepTestDataManager.AddStepTestResult(result);
            Assert.Equal(before + 1, StepTestDataManager.GetCount());

            result.RecordNote = "changed";
            StepTestDataManager.UpdateStepTestResult(result);

            StepTestResult loaded = StepTestDataManager.LoadInfo(guid);
            Assert.Equal("Operator A", loaded.RecordOperator);
            Assert.Equal("changed", loaded.RecordNote);
            Assert.Equal(new DateTime(2026, 3, 1, 10, 20, 30), loaded.RecordDate);
            Assert.Equal("mA", loaded.ConfigInfo.CHAUnitName);
            // The update must replace the stored record rather than add a second one, so the count
            // is still one above the start.
            Assert.Equal(before + 1, StepTestDataManager.GetCount());
            StepTestDataManager.ConnectionClose();
            // A closed shared connection opens again on the next use.
            Assert.Equal("changed", StepTestDataManager.LoadInfo(guid).RecordNote);
            StepTestDataManager.ConnectionClose();
        }
    }
}
