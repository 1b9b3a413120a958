/*
 * Resets the device to factory state using the given password, which picks the role: the factory
 * admin password gives Administrator and any other non-empty password gives Technician. The role
 * goes to the settings, task, BLE and per-application resets, and only Administrator also clears
 * the database tables. After that, fixed lists of profile files are deleted from four folders, two
 * task subfolders are removed, every application restores itself, and WLAN access points and BLE
 * registry data are cleared. The stages run in order, and each has its own try block.
 */
using System;
using System.Collections.Generic;
using System.IO;

using DRADETO.Apps.AppBase;
using DRADETO.Core;
using DRADETO.Core.Settings;
using DRADETO.Diagnosis;
using DRADETO.Documenting;
using DRADETO.LiveDataLog;
using DRADETO.UI.Setup.Service.Maintenance;
using DRADETO.Wlan.WIFI.Lrd;

using SelreFen.Application.Core;
using SelreFen.IO.Log;
using SelreFen.SensorLib.DataAccess;

using BTLE = DRADETO.BTLE;

namespace DRADETO.UI.Setup {
	public static class FactoryRestore {
		public static void Reset(string password) {
			// A null or empty password ends the call before anything is reset.
			if (string.IsNullOrEmpty(password)) return;
			//文件夹
			string folderProfiles = string.Format("{0}", FilePath.Profiles);
			string folderProfilesConfig = string.Format("{0}", FilePath.Profiles_Config);
			// The Applications and task folders are built from FilePath.Profiles. The Config
			// folder comes from its own FilePath entry.
			string folderProfilesApp = string.Format(@"{0}\Applications", FilePath.Profiles);
			string folderProfilesTask = string.Format(@"{0}\task", FilePath.Profiles);
			//将要重置的文件
			var deletedProfiles = new List<string>();//在Profiles文件夹的文件
			var deletedProfilesConfig = new List<string>();//在Profiles\Config文件夹下的文件
			var deletedProfilesApp = new List<string>();//在Profiles\Applications文件夹下的文件
			var deletedProfilesTask = new List<string>();//在Profiles\task文件夹下的文件
			deletedProfiles.Add("ScaleMinMaxProfile.config");
			deletedProfiles.Add("TemControlLoggingProfile.json");

			deletedProfilesConfig.Add("app.config");
			deletedProfilesConfig.Add("Controller.config");
			deletedProfilesConfig.Add("ControlSettings.config");
			deletedProfilesConfig.Add("Electricity.config");
			deletedProfilesConfig.Add("Electricity_A.config");
			deletedProfilesConfig.Add("Electricity_B.config");
			deletedProfilesConfig.Add("LinkSettings.config");
			deletedProfilesConfig.Add("WLAN.config");

			deletedProfilesApp.Add("DehumidificationSettings.config");
			deletedProfilesApp.Add("ThermalSettings.config");
			deletedProfilesApp.Add("SwitchTestSettings.config");
			// Entries with a subfolder are relative paths, so they resolve under
			// Applications\StepTest when joined below.
			deletedProfilesApp.Add("StepTest\\StepTest.config");
			deletedProfilesApp.Add("StepTest\\StepTests.config");

			deletedProfilesTask.Add("DocumentSettings.json");
			deletedProfilesTask.Add("InstrumentSearchCondition.config");
			deletedProfilesTask.Add("ResultSearchCondition.config");
			deletedProfilesTask.Add("ResultSearchProfile.config");
			deletedProfilesTask.Add("TaskSearchCondition.config");

			// Any password other than the admin one, including a wrong one, still runs the
			// Technician-level reset.
			Roles role = password.Equals(AuthorityManager.FacturerAdminPassword) ? Roles.Administrator : Roles.Technician;
			// If SystemSettings.FactoryRestore throws, TaskManager.FactoryReset in the same block
			// is skipped. The error is swallowed, so the later stages still run.
			try {//SystemSettings
				SystemSettings.FactoryRestore(role);
				TaskManager.FactoryReset(role);
			} catch { }

			// Database tables are cleared only for Administrator.
			if (role == Roles.Administrator) {
				//清除 需要重置的数据库
				try {
					//UUT传感器表格
					TableUUTSensor.FactoryReset();
					//自校准日志表
					SelfTestManager.FactoryClearLog(true);
					// The log is cleared once with each flag value.
					SelfTestManager.FactoryClearLog(false);
				} catch { }
			}
			//清除 需要重置的文件
			try {
				foreach (string p in deletedProfiles) {
					string profilePath = string.Format("{0}\\{1}", folderProfiles, p);
					// The File.Exists check skips files that are not there. A failed delete throws
					// out of the whole block, which skips the remaining files, both folder
					// removals and the application restores.
					if (File.Exists(profilePath)) File.Delete(profilePath);
				}
				foreach (string p in deletedProfilesConfig) {
					string profilePath = string.Format("{0}\\{1}", folderProfilesConfig, p);
					if (File.Exists(profilePath)) File.Delete(profilePath);
				}
				foreach (string p in deletedProfilesApp) {
					string profilePath = string.Format("{0}\\{1}", folderProfilesApp, p);
					if (File.Exists(profilePath)) File.Delete(profilePath);
				}
				foreach (string p in deletedProfilesTask) {
					string profilePath = string.Format("{0}\\{1}", folderProfilesTask, p);
					if (File.Exists(profilePath)) File.Delete(profilePath);
				}
				//清除任务安装文件
				string folderLog = string.Format(@"{0}\task\instrument", FilePath.Profiles);
				// The delete is recursive, so the whole instrument subtree goes, not just its
				// top-level files.
				if (Directory.Exists(folderLog)) Directory.Delete(folderLog, true);
				//清除测试文件
				string folderTestfolderLog = string.Format(@"{0}\task\test", FilePath.Profiles);
				if (Directory.Exists(folderTestfolderLog)) Directory.Delete(folderTestfolderLog, true);

				// Every registered application gets the same role. This runs only if all the
				// deletions before it in this block succeeded.
				foreach (IApplication app in Applications.Apps) app.FactoryRestore(role);
			} catch { }

			//WLAN接入点
			try {
				WLAN.Entity.ClearAllAccessPoints();
			} catch { }
			// Of all the stages, only the BLE reset logs its outcome: the role on success, or the
			// role and exception message on failure.
			try {
				//清除 BLE 注册信息
				BTLE.BLE.Entity.ClearRegistryInfo(role);
				LogHelper.WriteInfo(typeof(FactoryRestore), string.Format("BTLE.BLE.Entity.ClearRegistryInfo(role) , role = {0}", role.ToString()));
			} catch (Exception ex) {
				LogHelper.WriteInfo(typeof(FactoryRestore), 
					string.Format(@"BTLE.BLE.Entity.ClearRegistryInfo(role) failed,role = {0}", role.ToString()));
				LogHelper.WriteInfo(typeof(FactoryRestore), ex.Message);
			}
		}
	}
}
