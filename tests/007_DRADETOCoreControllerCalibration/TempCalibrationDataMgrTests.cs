/*
 * Tests TempCalibrationDataMgr's storage of controller calibration records against a fresh SQLite
 * file for each test. The constructor points ControllerCalibrationSQLiteHelper at a new temp
 * database, and Dispose switches back to the base connection before deleting the file. Records are
 * added, listed as headers, read whole by Id and deleted by Id strings. Rowids keep growing after
 * deletions, and the factory record and user calibration settings live apart from the history, so
 * DeleteAll leaves them.
 */
using System;
using System.IO;
using DRADETO.Core.ControllerCalibration;
using Xunit;

namespace Tests.ControllerCalibration
{
    public class TempCalibrationDataMgrTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own file name and
        /// never sees another test's rows.
        /// </summary>
        private readonly string dbFile = Path.Combine(Path.GetTempPath(), "cal-" + Guid.NewGuid().ToString("N") + ".db");

        public TempCalibrationDataMgrTests()
        {
            ControllerCalibrationSQLiteHelper.UpdateNewConnection(dbFile);
        }

        public void Dispose()
        {
            // Switching back comes first, so the temp file is no longer the active database when
            // it is deleted.
            ControllerCalibrationSQLiteHelper.ReStartBaseConnection();
            File.Delete(dbFile);
        }

        private static CalibrationDataInfo NewRecord(string name)
        {
            // The three byte arrays are opaque payloads; the last is the one that comes back as
            // TempFieldData.
            return new CalibrationDataInfo(Guid.NewGuid(), DataType.PVCorrect, name, "op", "note",
                new byte[] { 1, 2 }, new byte[] { 3 }, new byte[] { 4, 5, 6 }, new DateTime(2026, 3, 1));
        }

        [Fact]
        public void RecordIsSavedListedAndDeleted()
        {
            CalibrationDataInfo info = NewRecord("first");
            TempCalibrationDataMgr.AddCalDataInfo(info);

            Assert.Equal(1, TempCalibrationDataMgr.GetTotalCount());
            CalibrationHeader header = TempCalibrationDataMgr.GetCalibrationDataHeaders()[0];
            Assert.Equal(info.Id, header.Id);
            Assert.Equal("first", header.Name);
            Assert.Equal("op", header.Operator);
            Assert.Equal(DataType.PVCorrect, header.DataType);
            Assert.Equal(new DateTime(2026, 3, 1), header.CalibrateDate);

            CalibrationDataInfo read = TempCalibrationDataMgr.GetCalDataInfo(info.Id);
            Assert.Equal(new byte[] { 4, 5, 6 }, read.TempFieldData);
            Assert.Equal("note", read.Note);

            TempCalibrationDataMgr.DeleteCalDataInfos(new[] { info.Id.ToString() });
            Assert.Equal(0, TempCalibrationDataMgr.GetTotalCount());
            Assert.Null(TempCalibrationDataMgr.GetCalDataInfo(info.Id));
        }

        [Fact]
        public void RecordsAfterTheOneInUseAreIneffectiveAndDeleted()
        {
            TempCalibrationDataMgr.AddCalDataInfo(NewRecord("a"));
            TempCalibrationDataMgr.AddCalDataInfo(NewRecord("b"));
            TempCalibrationDataMgr.AddCalDataInfo(NewRecord("c"));
            // Headers list the oldest record first, so index 0 is record a.
            long used = TempCalibrationDataMgr.GetCalibrationDataHeaders()[0].Rowid;

            // Every record with a rowid after the one in use, here b and c, is removed.
            TempCalibrationDataMgr.DeleteIneffectiveDataInfos(used);

            Assert.Equal("a", TempCalibrationDataMgr.GetCalibrationDataHeaders()[0].Name);
            Assert.Equal(1, TempCalibrationDataMgr.GetTotalCount());
            TempCalibrationDataMgr.AddCalDataInfo(NewRecord("d"));
            // The new record's rowid lies beyond those of the deleted b and c, so their rowids are
            // not reused.
            Assert.True(TempCalibrationDataMgr.GetCalibrationDataHeaders()[1].Rowid > used + 2);
        }

        [Fact]
        public void FactoryRecordAndSettingsAreKeptApartFromTheHistory()
        {
            // A fresh database holds no factory record.
            Assert.Null(TempCalibrationDataMgr.GetOtherCalDataInfo(CalibrationDataInfo.FactoryGuid));
            CalibrationDataInfo factory = NewRecord("factory");
            TempCalibrationDataMgr.UpdateOtherCalDataInfo(factory, CalibrationDataInfo.FactoryGuid);
            // Saving a second time under the same FactoryGuid is accepted.
            TempCalibrationDataMgr.UpdateOtherCalDataInfo(factory, CalibrationDataInfo.FactoryGuid);
            CalibrationDataInfo user;
            long rowid;
            // No user calibration has been saved yet, so the load reports false.
            Assert.False(ControllerCalibrationSetting.UserDataLoad(out user, out rowid));

            ControllerCalibrationSetting.UsedCalibrationRowid = 7;
            ControllerCalibrationSetting.UserCalibrated = true;
            ControllerCalibrationSetting.UserDataSave(NewRecord("user"), 7);
            // DeleteAll clears the history but leaves the factory record and the user settings,
            // which the checks below read back.
            TempCalibrationDataMgr.DeleteAll();

            Assert.Equal("factory", TempCalibrationDataMgr.GetOtherCalDataInfo(CalibrationDataInfo.FactoryGuid).Name);
            Assert.Equal(7, ControllerCalibrationSetting.UsedCalibrationRowid);
            Assert.True(ControllerCalibrationSetting.UserCalibrated);
            Assert.True(ControllerCalibrationSetting.UserDataLoad(out user, out rowid));
            Assert.Equal("user", user.Name);
            Assert.Equal(7, rowid);
        }
    }
}
