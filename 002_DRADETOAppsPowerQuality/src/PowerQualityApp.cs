/*
 * Connects a power-quality tool to the application framework. It is enabled only when the
 * controller entity's type is PowerQualityController. Open and FactoryRestore bracket their work
 * with InitializeDatabase and ConnectionClose on the manager. The counting, export and delete
 * methods each open their own SQLite connection to DBSource, pass it to the manager explicitly and
 * close it through ConnectionClose(conn).
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using SelreFen.Application.Core;
using SelreFen.Data.SQLite;

using DRADETO.Apps.AppBase;
using DRADETO.Module.Controller;
using DRADETO.Resources;

namespace DRADETO.Apps.PowerQuality
{
    public class PowerQualityApp : ApplicationBase
    {
        /// <summary>
        /// 程序名
        /// </summary>
        public override string AppName
        {
            get { return StringsManager.GetString("DRADETO_Applications_PowerQuality"); }
        }

        /// <summary>
        /// 程序图片
        /// </summary>
        public override Image AppImage
        {
            get { return ImagesManager.PowerQuality; }
        }

        /// <summary>
        /// 是否启用
        /// </summary>
        public override bool Enable
        {
            get { return Controller.Entity.ControllerType == ControllerType.PowerQualityController; }
        }

        /// <summary>
        /// 打开程序
        /// </summary>
        public override void Open()
        {
            // The database is initialized before the dialog and closed only after ShowDialog
            // returns, so it stays open for as long as the modal form is shown.
            PowerQualityDataManager.InitializeDatabase();

            using (PowerQualityForm form = new PowerQualityForm())
            {
                form.ShowDialog();
            }

            PowerQualityDataManager.ConnectionClose();
        }

        /// <summary>
        /// 恢复出厂
        /// </summary>
        public override void FactoryRestore(Roles role)
        {
            PowerQualityDataManager.InitializeDatabase();
            // Reading a page that starts at 0 with a size equal to the total count returns every
            // header, so each record is deleted by Guid before FactoryReset runs for the role.
            int count = PowerQualityDataManager.GetCount();
            List<PowerInfo> headInfos = PowerQualityDataManager.LoadHeadPage(0, count);
            foreach (PowerInfo info in headInfos)
            {
                PowerQualityDataManager.DeleteInfo(info.Guid);
            }
            PowerQualityDataManager.FactoryReset(role);

            PowerQualityDataManager.ConnectionClose();
        }

        //数据库统计
        /// <summary>
        ///  获取当前程序存储的数据个数
        /// </summary>
        public override int GetDatasCount()
        {
            // With FailIfMissing=false, SQLite creates the database file instead of throwing when
            // DBSource does not exist yet.
            var conn = new System.Data.SQLite.SQLiteConnection("Data Source=" + PowerQualityDataManager.DBSource + ";Pooling=true;FailIfMissing=false");
            conn.Open();
            int num = PowerQualityDataManager.GetCount(conn);
            PowerQualityDataManager.ConnectionClose(conn);
            return num;
        }
        /// <summary>
        /// 获取指定数据
        /// </summary>
        public override string GetDataConfigInfo(int index)
        {
            var conn = new System.Data.SQLite.SQLiteConnection("Data Source=" + PowerQualityDataManager.DBSource + ";Pooling=true;FailIfMissing=false");
            conn.Open();
            List<PowerInfo> list = new List<PowerInfo>();
            // A page of size 1 at offset index returns only the record at that position; index 0
            // is the first. Any exception is swallowed, which leaves the list empty.
            try {
                list = PowerQualityDataManager.LoadHeadPage(conn, index, 1);
            } catch { }
            string modules = string.Empty;
            // When no record is found, the method returns string.Empty instead of JSON.
            if (list.Count > 0) {
                // The header's Guid is used to reload the record through LoadInfo on the same
                // connection, and Json.NET serializes that record.
                PowerInfo info = PowerQualityDataManager.LoadInfo(conn,list[0].Guid);
                modules = Newtonsoft.Json.JsonConvert.SerializeObject(info);
            }
            PowerQualityDataManager.ConnectionClose(conn);
            return modules;
        }
        
         /// <summary>
        /// 删除某个程序数据
        /// </summary>
        public override void DeleteData(string guid)
        {
            var conn = new System.Data.SQLite.SQLiteConnection("Data Source=" + PowerQualityDataManager.DBSource + ";Pooling=true;FailIfMissing=false");
            conn.Open();
            PowerQualityDataManager.DeleteInfo(conn, guid);
            PowerQualityDataManager.ConnectionClose(conn);
        }
        
    }
}
