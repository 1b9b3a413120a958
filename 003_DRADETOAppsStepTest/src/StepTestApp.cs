/*
 * Application entry for step testing, built on ApplicationBase. Open runs the editor form modally,
 * with the step-test database opened before it and closed after it, and hands the previously
 * captured electric channels back to LoadChannels. FactoryRestore deletes every stored result and
 * then resets. The data-access members each open their own SQLite connection to DBSource to count
 * records, export one record as JSON, or delete one by guid.
 */
using System.Drawing;
using System.Windows.Forms;
using AppBase  = DRADETO.Apps.AppBase;
using DRADETO.Core;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.Resources;
using DRADETO.UI.Base.Application.StepTest;
using SelreFen.Application.Core;

namespace DRADETO.Apps.StepTest
{
    public class StepTestApp : AppBase.ApplicationBase
    {
        public override string AppName
        {
            get { return StringsManager.GetString("DRADETO_Apps_StepTest"); }
        }

        public override Image AppImage
        {
            get { return ImagesManager.StepTest; }
        }

        public override void Open()
        {
            // The channel objects and their parameters are captured before the form runs so they
            // can be passed back to LoadChannels afterwards.
            var chA = Electricity.Entity.CHA;
            var chB = Electricity.Entity.CHB;
            var chAParam = chA.ChannelParams;
            var chBParam = chB.ChannelParams;

            StepTestDataManager.InitializeDatabase();

            var config = AutoStepConfig.GetStepConfig();

            // The stored configuration is converted from its range unit into the controller's
            // current unit before editing.
            using (var form = new EntryForm(Mode.Edit, AutoStepConfig.Convert(config, config.RangeUnit,
                Controller.Entity.Unit)))
            {
                form.ShowDialog();
            }

            if (Electricity.Enabled)
            {
                Electricity.Entity.LoadChannels(chA, chAParam, chB, chBParam);
            }

            // This closes the connection opened by InitializeDatabase.
            StepTestDataManager.ConnectionClose();
        }




        public override void FactoryRestore(Roles role)
        {
            StepTestDataManager.InitializeDatabase();

            // Failures while deleting are ignored, so FactoryReset and ConnectionClose still run.
            try
            {
                var count = StepTestDataManager.GetCount();
                // A page starting at 0 with size count covers every stored record.
                var items = StepTestDataManager.LoadHeadPage(0, count);
                foreach (var item in items)
                {
                    StepTestDataManager.DeleteInfo(item.Guid);
                }
            }
            catch { }

            StepTestDataManager.FactoryReset(role);

            StepTestDataManager.ConnectionClose();
        }

        public override int GetDatasCount()
        {
            StepTestDataManager.InitializeDatabase();
            // FailIfMissing=false lets SQLite create the database file if it does not exist.
            var dbConnection = new System.Data.SQLite.SQLiteConnection(
                "Data Source=" + StepTestDataManager.DBSource + ";Pooling=true;FailIfMissing=false");
            dbConnection.Open();

            var result = StepTestDataManager.GetCount(dbConnection);
            StepTestDataManager.ConnectionClose(dbConnection);
            return result;
        }

        /// <summary>
        /// index is a position in LoadHeadPage order. The result is the full record serialized with
        /// default Json.NET settings, or an empty string when no record exists at that position.
        /// </summary>
        public override string GetDataConfigInfo(int index)
        {
            var dbConnection = new System.Data.SQLite.SQLiteConnection(
                "Data Source=" + StepTestDataManager.DBSource + ";Pooling=true;FailIfMissing=false");
            dbConnection.Open();

            var items = StepTestDataManager.LoadHeadPage(dbConnection, index, 1);

            string result = string.Empty;

            if (items != null && items.Count > 0)
            {
                var stepTestResult = StepTestDataManager.LoadInfo(dbConnection, items[0].Guid);
                result = Newtonsoft.Json.JsonConvert.SerializeObject(stepTestResult);
            }

            StepTestDataManager.ConnectionClose(dbConnection);
            return result;
        }

        public override void DeleteData(string guid)
        {
            var dbConnection = new System.Data.SQLite.SQLiteConnection(
                "Data Source=" + StepTestDataManager.DBSource + ";Pooling=true;FailIfMissing=false");
            dbConnection.Open();

            // Deletes the record by guid, using this method's own connection.
            StepTestDataManager.DeleteInfo(dbConnection, guid);
            StepTestDataManager.ConnectionClose(dbConnection);
        }
    }
}
