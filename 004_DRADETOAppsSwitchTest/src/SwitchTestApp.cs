/*
 * Hooks the switch test into the application shell. Open and FactoryRestore use the data manager's
 * shared connection, opened by InitializeDatabase and closed by ConnectionClose. GetDatasCount,
 * GetDataConfigInfo and DeleteData each open their own connection and dispose it after a single
 * call. An index in GetDataConfigInfo selects a record in the order LoadHeadPage returns.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;

using DRADETO.Apps.AppBase;
using DRADETO.Resources;
using SelreFen.Application.Core;

namespace DRADETO.Apps.SwitchTest
{
    /// <summary>
    /// The switch test application: finds the open and close temperatures of thermal switches.
    /// </summary>
    public class SwitchTestApp : ApplicationBase
    {
        public override string AppName
        {
            get { return StringsManager.GetString("DRADETO_Applications_SwitchTest"); }
        }

        public override Image AppImage
        {
            get { return ImagesManager.Switch; }
        }

        /// <summary>
        /// The results database stays open while the set-up screen is shown.
        /// </summary>
        public override void Open()
        {
            // The database is initialised before the form opens and closed only after its modal
            // dialog returns.
            SwitchTestDataManager.InitializeDatabase();
            using (SwitchTestForm form = new SwitchTestForm())
            {
                form.ShowDialog();
            }
            SwitchTestDataManager.ConnectionClose();
        }

        public override void FactoryRestore(Roles role)
        {
            SwitchTestDataManager.InitializeDatabase();
            // All stored heads are loaded as one page, from 0 to count, and deleted one by one by
            // Guid before the reset. With no results the loop does nothing.
            int count = SwitchTestDataManager.GetCount();
            foreach (SwitchInfo info in SwitchTestDataManager.LoadHeadPage(0, count))
            {
                SwitchTestDataManager.DeleteInfo(info.Guid);
            }
            SwitchTestDataManager.FactoryReset(role);
            SwitchTestDataManager.ConnectionClose();
        }

        public override int GetDatasCount()
        {
            using (SQLiteConnection conn = SwitchTestDataManager.OpenConnection())
                return SwitchTestDataManager.GetCount(conn);
        }

        public override string GetDataConfigInfo(int index)
        {
            using (SQLiteConnection conn = SwitchTestDataManager.OpenConnection())
            {
                List<SwitchInfo> list = SwitchTestDataManager.LoadHeadPage(conn, index, 1);
                // An index past the end yields an empty string; otherwise the whole SwitchInfo,
                // including config and data, is returned as JSON.
                return list.Count > 0 ? Newtonsoft.Json.JsonConvert.SerializeObject(list[0]) : string.Empty;
            }
        }

        public override void DeleteData(string guid)
        {
            using (SQLiteConnection conn = SwitchTestDataManager.OpenConnection())
                SwitchTestDataManager.DeleteInfo(conn, guid);
        }
    }
}
