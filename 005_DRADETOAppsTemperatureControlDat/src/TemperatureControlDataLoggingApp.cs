/*
 * Hosts the temperature-control data logging app in the application framework and maintains its
 * stored records. Open and FactoryRestore work through the shared connection that
 * InitializeDatabase sets up and ConnectionClose ends. GetDatasCount, GetDataConfigInfo and
 * DeleteData each open and close their own pooled SQLite connection to
 * TemControlDataManager.DBSource and pass it to the manager's overloads. A record consists of a
 * database row plus the data file at its DataFilePath, and deleting a record removes both.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;
using DRADETO.Apps.AppBase;
using SelreFen.Application.Core;
using DRADETO.Resources;
using System.Drawing;
using System.Data.SQLite;

namespace DRADETO.Apps.TemperatureControlDataLogging
{
    public class TemperatureControlDataLoggingApp : ApplicationBase
	{
        public override string AppName
        {
            get { return StringsManager.GetString("DRADETO_Applications_TemperatureControlDataLogging"); }
        }

		public override Image AppImage
		{
			get { return ImagesManager.TemperatureControlDataLogging; }
		}
        
		/// <summary>
		/// The database is initialized before the modal form opens and closed only after ShowDialog
		/// returns, so the whole form session runs on the manager's shared connection.
		/// </summary>
		public override void Open()
		{
            TemControlDataManager.InitializeDatabase();
            using (MainForm form = new MainForm())
            {
                form.ShowDialog();
            }
            TemControlDataManager.ConnectionClose();   
        }

        public override void FactoryRestore(Roles role)
        {
            TemControlDataManager.InitializeDatabase();

            // The current row count is used as the page size, so LoadInfos starting at offset 0
            // returns every stored record.
            int count = TemControlDataManager.GetCount();
            List<TemControlDataLoggingInfo> loadInfos = TemControlDataManager.LoadInfos(0, count);

            foreach (var info in loadInfos)
            {
                // Errors are swallowed per record, so one failing row or locked file does not stop
                // the loop, and FactoryReset still runs afterwards.
                try
                {
                    TemControlDataManager.DeleteInfo(info.Guid);

                    if (File.Exists(info.DataFilePath))
                    {
                        File.Delete(info.DataFilePath);
                    }
                }
                catch
                {
                }
            }

            TemControlDataManager.FactoryReset(role);

            TemControlDataManager.ConnectionClose();
        }

        public override int GetDatasCount()
        {
            // FailIfMissing=false makes SQLite create an empty database file if none exists, so
            // the count is then 0 rather than an exception.
            SQLiteConnection dbconnection = new SQLiteConnection("Data Source=" + TemControlDataManager.DBSource + ";Pooling=true;FailIfMissing=false");
            dbconnection.Open();

            int count = TemControlDataManager.GetCount(dbconnection);

            TemControlDataManager.ConnectionClose(dbconnection);

            return count;
        }

        public override string GetDataConfigInfo(int index)
        {
            SQLiteConnection dbconnection = new SQLiteConnection("Data Source=" + TemControlDataManager.DBSource + ";Pooling=true;FailIfMissing=false");
            dbconnection.Open();

            List<TemControlDataLoggingInfo> loadInfos = new List<TemControlDataLoggingInfo>();
            try
            {
                // This fetches one record at offset index, which is a position rather than an id;
                // any exception leaves the list empty and the method returns an empty string.
                loadInfos = TemControlDataManager.LoadInfos(dbconnection, index, 1);
            }
            catch
            {
            }

            string jsonInfo = string.Empty;
            if (loadInfos.Count > 0)
            {
                // The paged entry is used only for its Guid, and the full record is re-read by
                // LoadInfo before it is serialized to JSON.
                TemControlDataLoggingInfo info = TemControlDataManager.LoadInfo(dbconnection, loadInfos[0].Guid);
                jsonInfo = JsonConvert.SerializeObject(info);
            }

            TemControlDataManager.ConnectionClose(dbconnection);

            return jsonInfo;
        }

        public override void DeleteData(string guid)
        {
            SQLiteConnection dbconnection = new SQLiteConnection("Data Source=" + TemControlDataManager.DBSource + ";Pooling=true;FailIfMissing=false");
            dbconnection.Open();

            TemControlDataLoggingInfo info = TemControlDataManager.LoadInfo(dbconnection, guid);

            // For an unknown guid nothing is deleted, but the connection is still closed.
            if (info != null)
            {
                // The database row is removed before the data file, so a file-delete failure here
                // leaves an orphaned file rather than a row pointing at nothing.
                TemControlDataManager.DeleteInfo(dbconnection, guid);

                if (File.Exists(info.DataFilePath))
                {
                    File.Delete(info.DataFilePath);
                }
            }

            TemControlDataManager.ConnectionClose(dbconnection);
        }
	}
}
