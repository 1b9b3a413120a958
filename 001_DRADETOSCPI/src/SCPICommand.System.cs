using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

using Microsoft.Win32;

using SelreFen.Application.Core;
using SelreFen.IO.Profile;
using SelreFen.Protocols.SCPI;

using DRADETO.Core;
using DRADETO.Core.Module;
using DRADETO.Core.Settings;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.Resources.Themes;
using DRADETO.UI.Setup.Personalization;

namespace DRADETO.SCPI
{
    public partial class SCPICommand
    {
        #region Helpers

        /// <summary>
        /// True while the local (touch) control is locked by SYSTem:KLOCk.
        /// </summary>
        private static bool localControlLocked;

        /// <summary>
        /// A field of the host profile (Host.config, section "Host").
        /// </summary>
        private static string ReadHostField(string key)
        {
            return new iProfile(DRADETOHost.ProfileName).GetValue("Host", key, string.Empty);
        }

        /// <summary>
        /// Writes a field of the host profile.
        /// </summary>
        private static void WriteHostField(string key, string value)
        {
            new iProfile(DRADETOHost.ProfileName).SetValue("Host", key, value);
        }

        /// <summary>
        /// True when the password is the data password (or the factory admin password); PasswordError otherwise.
        /// </summary>
        private static bool CheckDataPassword(CommandInfo commandInfo, string password)
        {
            if (password != null && (password.Equals(AuthorityManager.FacturerAdminPassword, StringComparison.OrdinalIgnoreCase)
                || AuthorityManager.DataPassword.Equals(AuthorityManager.GetPasswordMD5(password), StringComparison.OrdinalIgnoreCase))) return true;
            AddMessageToErrorQueue(CustomError.PasswordError, commandInfo);
            return false;
        }

        /// <summary>
        /// A path of the command: relative paths are taken below the program's folder.
        /// </summary>
        private static string GetPath(string path)
        {
            path = path.Replace('\\', Path.DirectorySeparatorChar);
            return Path.IsPathRooted(path) ? path : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
        }

        /// <summary>
        /// The password keys of the host settings.
        /// </summary>
        private static readonly string[] HostPasswordKeys = { "FacturerAdminPassword", "SuperManagePassword", "EngineerPassword" };

        /// <summary>
        /// True (ExecutionFailed queued) when a setting or file command reaches the authorization
        /// record or a folder holding it, or the host settings as a whole (key null) or one of
        /// their password keys: these are left to the DIAGnostic:AUTHoriaztion commands.
        /// </summary>
        private static bool IsGuarded(string path, string key, CommandInfo commandInfo)
        {
            string full = RealPath(path);
            string record = RealPath(Path.Combine(FilePath.Profiles_Config, "Authorization.config"));
            bool guarded = record.Equals(full, StringComparison.OrdinalIgnoreCase)
                || record.StartsWith(full.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase)
                || (RealPath(DRADETOHost.ProfileName).Equals(full, StringComparison.OrdinalIgnoreCase)
                    && (key == null || HostPasswordKeys.Contains(key.Trim(), StringComparer.OrdinalIgnoreCase)));
            if (guarded) AddMessageToErrorQueue(ExecutionError.ExecutionFailed, commandInfo);
            return guarded;
        }

        /// <summary>
        /// The full path with its links resolved where the C library resolves them (a path that
        /// doesn't exist is resolved through its folder); the full path as it is elsewhere.
        /// </summary>
        private static string RealPath(string path)
        {
            string full = Path.GetFullPath(path);
            try
            {
                IntPtr real = realpath(full, IntPtr.Zero);
                if (real == IntPtr.Zero)
                {
                    full = full.TrimEnd(Path.DirectorySeparatorChar);
                    string folder = Path.GetDirectoryName(full);
                    return folder == null ? full : Path.Combine(RealPath(folder), Path.GetFileName(full));
                }
                string resolved = Marshal.PtrToStringAnsi(real);
                free(real);
                return resolved;
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                return full.TrimEnd(Path.DirectorySeparatorChar);
            }
        }

        [DllImport("libc", CharSet = CharSet.Ansi)]
        private static extern IntPtr realpath(string path, IntPtr resolved);

        [DllImport("libc")]
        private static extern void free(IntPtr memory);

        #endregion

        #region Date and time

        /// <summary>
        /// SYSTem:DATE y,m,d : sets the instrument's clock to the date (2000-2099), keeping the time of day.
        /// </summary>
        private static bool SetSystemDate(CommandInfo commandInfo)
        {
            double year, month, day;
            if (!TryGetInRange(commandInfo, 0, 2000, 2099, out year) || !TryGetInRange(commandInfo, 1, 1, 12, out month)
                || !TryGetInRange(commandInfo, 2, 1, DateTime.DaysInMonth((int)year, (int)month), out day)) return false;
            SystemClock.Set(new DateTime((int)year, (int)month, (int)day).Add(DateTimeEx.Now.DateTime.TimeOfDay));
            return true;
        }

        /// <summary>
        /// SYSTem:DATE? : "year,month,day".
        /// </summary>
        private static bool GetSystemDate(CommandInfo commandInfo)
        {
            DateTime now = DateTimeEx.Now;
            Entity.WriteToOutBuffer(string.Format("{0},{1},{2}", now.Year, now.Month, now.Day));
            return true;
        }

        /// <summary>
        /// SYSTem:TIME h,m,s : sets the instrument's clock to the time of day, keeping the date.
        /// </summary>
        private static bool SetSystemTime(CommandInfo commandInfo)
        {
            double hour, minute, second;
            if (!TryGetInRange(commandInfo, 0, 0, 23, out hour) || !TryGetInRange(commandInfo, 1, 0, 59, out minute)
                || !TryGetInRange(commandInfo, 2, 0, 59, out second)) return false;
            SystemClock.Set(DateTimeEx.Now.Date.Add(new TimeSpan((int)hour, (int)minute, (int)second)));
            return true;
        }

        /// <summary>
        /// SYSTem:TIME? : "hour,minute,second".
        /// </summary>
        private static bool GetSystemTime(CommandInfo commandInfo)
        {
            DateTime now = DateTimeEx.Now;
            Entity.WriteToOutBuffer(string.Format("{0},{1},{2}", now.Hour, now.Minute, now.Second));
            return true;
        }

        /// <summary>
        /// SYSTem:TIME:FORMat? : "24 hour (0|1),date format index".
        /// </summary>
        private static bool GetSystemTimeFormat(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(string.Format("{0},{1}", ToText(DateTimeEx.Is24HourFormat), Array.IndexOf(DateTimeEx.DateFormats, DateTimeEx.DateFormat)));
            return true;
        }

        /// <summary>
        /// SYSTem:TIME:FORMat 24 hour,date format index (0 yyyy MM dd, 1 MM dd yyyy, 2 dd MM yyyy).
        /// </summary>
        private static bool SetSystemTimeFormat(CommandInfo commandInfo)
        {
            double index;
            if (!TryGetInRange(commandInfo, 1, 0, DateTimeEx.DateFormats.Length - 1, out index)) return false;
            DateTimeEx.Is24HourFormat = ParseBool(GetParam(commandInfo, 0));
            DateTimeEx.DateFormat = DateTimeEx.DateFormats[(int)index];
            return true;
        }

        #endregion

        #region System settings

        /// <summary>
        /// SYSTem:KLOCk bool : locks or unlocks the local (touch) control.
        /// </summary>
        private static bool LockLocalControl(CommandInfo commandInfo)
        {
            bool locked = ParseBool(GetParam(commandInfo, 0));
            return OnUI(() =>
            {
                localControlLocked = locked;
                foreach (Form form in Application.OpenForms) form.Enabled = !locked;
                return true;
            });
        }

        /// <summary>
        /// SYSTem:KLOCk? : 1 while the local control is locked.
        /// </summary>
        private static bool QueryLocalLockState(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(ToText(localControlLocked));
            return true;
        }

        /// <summary>SYSTem:BEEPer:ALARm bool : the prompt (alarm) beep.</summary>
        private static bool SetAlarmBeeperState(CommandInfo commandInfo)
        {
            SystemSettings.PromptBeepEnable = ParseBool(GetParam(commandInfo, 0));
            return true;
        }

        /// <summary>SYSTem:BEEPer:TOUCh bool : the touch beep.</summary>
        private static bool SetTouchBeeperState(CommandInfo commandInfo)
        {
            SystemSettings.TouchBeepEnable = ParseBool(GetParam(commandInfo, 0));
            return true;
        }

        /// <summary>SYSTem:BEEPer:ORANge bool : the over-range beep.</summary>
        private static bool SetOverRangeBeeperState(CommandInfo commandInfo)
        {
            SystemSettings.OverRangeBeepEnable = ParseBool(GetParam(commandInfo, 0));
            return true;
        }

        /// <summary>
        /// SYSTem:POWGrid:Specification bool,password : the 110 V grid on (mode 1) or off (mode 0,
        /// 220 V), the power-grid screen's modes, sent to the board (telegram 519); needs the data password.
        /// </summary>
        private static bool SetPowerGridSpecification(CommandInfo commandInfo)
        {
            if (!CheckDataPassword(commandInfo, GetParam(commandInfo, 1))) return false;
            int mode = ParseBool(GetParam(commandInfo, 0)) ? 1 : 0;
            if (!Controller.Commands.SetPowerVoltage((byte)mode))
            {
                AddMessageToErrorQueue(ExecutionError.ExecutionFailed, commandInfo);
                return false;
            }
            SystemSettings.PowerGridVoltageMode = mode;
            return true;
        }

        /// <summary>
        /// SYSTem:ERSource:Auto bool : the controller settings' option "Select Ext as reference
        /// automatically": on, a sensor picked for the external reference switches the block's
        /// control to it; off, to the internal one. The reference is left as it is, as the screen does.
        /// </summary>
        private static bool SetAutoExtRefSourceStatus(CommandInfo commandInfo)
        {
            ControlConfigSettings.IsAutoExtRefSource = ParseBool(GetParam(commandInfo, 0));
            return true;
        }

        /// <summary>
        /// SYSTem:SCReensaver minutes (-1 never).
        /// </summary>
        private static bool SetScreenSaverSettings(CommandInfo commandInfo)
        {
            SystemSettings.ScreenSaverTimeroutMinutes = int.Parse(GetParam(commandInfo, 0), CultureInfo.InvariantCulture);
            return true;
        }

        /// <summary>
        /// SYSTem:SCReensaver? : minutes (-1 never).
        /// </summary>
        private static bool GetScreenSaverSettings(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(SystemSettings.ScreenSaverTimeroutMinutes.ToString(CultureInfo.InvariantCulture));
            return true;
        }

        /// <summary>
        /// SYSTem:VOLume? : the sound volume in percent, as the volume screen keeps it.
        /// </summary>
        private static bool GetSoundVolume(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(VolumeForm.Volume.ToString(CultureInfo.InvariantCulture));
            return true;
        }

        /// <summary>
        /// SYSTem:VOLume percent.
        /// </summary>
        private static bool SetSoundVolume(CommandInfo commandInfo)
        {
            double volume;
            if (!TryGetInRange(commandInfo, 0, 0, 100, out volume)) return false;
            VolumeForm.Volume = (uint)volume;
            return true;
        }

        /// <summary>
        /// SYSTem:STATe? : 1 while the boards are awake and answer.
        /// </summary>
        private static bool QuerySystemState(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(ToText(Controller.Entity.IsOnline));
            return true;
        }

        /// <summary>
        /// SYSTem:STATe bool : wakes the boards or lets them sleep.
        /// </summary>
        private static bool SetSystemState(CommandInfo commandInfo)
        {
            if (ParseBool(GetParam(commandInfo, 0)))
            {
                Controller.WakeUp();
                Electricity.WakeUp();
            }
            else
            {
                Controller.Sleep();
                Electricity.Sleep();
            }
            return true;
        }

        /// <summary>
        /// SYSTem:PASSword:EDIT old,new,confirmation : changes the data password.
        /// </summary>
        private static bool EditUserPassword(CommandInfo commandInfo)
        {
            if (!CheckDataPassword(commandInfo, GetParam(commandInfo, 0))) return false;
            string password = GetParam(commandInfo, 1);
            if (password != GetParam(commandInfo, 2))
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
            AuthorityManager.SetAuthorityDataPassword(AuthorityManager.GetPasswordMD5(password));
            return true;
        }

        /// <summary>SYSTem:PASSword:ENABle:TASK? : whether task data is password protected.</summary>
        private static bool GetPasswordEnableTask(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(ToText(AuthorityManager.EnabledTaskDataSecurity));
            return true;
        }

        /// <summary>SYSTem:PASSword:ENABle:TASK bool.</summary>
        private static bool SetPasswordEnableTask(CommandInfo commandInfo)
        {
            AuthorityManager.EnabledTaskDataSecurity = ParseBool(GetParam(commandInfo, 0));
            return true;
        }

        /// <summary>SYSTem:PASSword:ENABle:SENSor? : whether the sensor library is password protected.</summary>
        private static bool GetPasswordEnableSensor(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(ToText(AuthorityManager.EnabledSensorDataSecurity));
            return true;
        }

        /// <summary>SYSTem:PASSword:ENABle:SENSor bool.</summary>
        private static bool SetPasswordEnableSensor(CommandInfo commandInfo)
        {
            AuthorityManager.EnabledSensorDataSecurity = ParseBool(GetParam(commandInfo, 0));
            return true;
        }

        /// <summary>
        /// UNIT:TEMPerature id|"name" : the system temperature unit.
        /// </summary>
        private static bool SetSystemTemperatureUnit(CommandInfo commandInfo)
        {
            string value = GetParam(commandInfo, 0);
            TemperatureUnit unit;
            int id;
            if (commandInfo.ParamInfo[0].Type == ParameterType.DECIMAL_NUMERIC_PROGRAM_DATA && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
            {
                unit = Helper.TemperatureUnits.FirstOrDefault(u => u.Id == id);
            }
            else
            {
                unit = Helper.TemperatureUnits.FirstOrDefault(u => u.Name.Equals(value, StringComparison.OrdinalIgnoreCase)
                    || u.Name.TrimStart('°').Equals(value.TrimStart('°'), StringComparison.OrdinalIgnoreCase));
            }
            if (unit == null)
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }
            return OnUI(() =>
            {
                SystemSettings.SystemTemperatureUnit = unit;
                return true;
            });
        }

        /// <summary>
        /// UNIT:TEMPerature? : "id,name" of the system temperature unit.
        /// </summary>
        private static bool GetSystemTemperatureUnit(CommandInfo commandInfo)
        {
            TemperatureUnit unit = SystemSettings.SystemTemperatureUnit;
            Entity.WriteToOutBuffer(string.Format("{0},{1}", unit.Id, unit.Name));
            return true;
        }

        #endregion

        #region Registry

        /// <summary>
        /// The root key of a full key name; subKey is the rest of the name.
        /// </summary>
        private static RegistryKey OpenKey(string name, out string subKey)
        {
            int slash = name.IndexOf('\\');
            string root = slash < 0 ? name : name.Substring(0, slash);
            subKey = slash < 0 ? string.Empty : name.Substring(slash + 1);
            switch (root.ToUpperInvariant())
            {
                case "HKEY_CLASSES_ROOT": case "HKCR": return Registry.ClassesRoot;
                case "HKEY_CURRENT_USER": case "HKCU": return Registry.CurrentUser;
                case "HKEY_USERS": return Registry.Users;
                default: return Registry.LocalMachine;
            }
        }

        /// <summary>
        /// SYSTem:REGistry:INITiate [bool] : the registry is written through at once here; nothing to do.
        /// </summary>
        private static bool InitiateRegistry(CommandInfo commandInfo)
        {
            return true;
        }

        /// <summary>
        /// SYSTem:REGistry:DATA "key","name","value",kind : writes a registry value.
        /// </summary>
        private static bool SetRegistry(CommandInfo commandInfo)
        {
            string subKey;
            RegistryKey root = OpenKey(GetParam(commandInfo, 0), out subKey);
            string text = GetParam(commandInfo, 2);
            try
            {
                using (RegistryKey key = root.CreateSubKey(subKey))
                {
                    switch (GetParam(commandInfo, 3))
                    {
                        case "BINary": key.SetValue(GetParam(commandInfo, 1), ParseHex(text), RegistryValueKind.Binary); break;
                        case "DWord": key.SetValue(GetParam(commandInfo, 1), int.Parse(text, CultureInfo.InvariantCulture), RegistryValueKind.DWord); break;
                        case "QWord": key.SetValue(GetParam(commandInfo, 1), long.Parse(text, CultureInfo.InvariantCulture), RegistryValueKind.QWord); break;
                        case "MultiString": key.SetValue(GetParam(commandInfo, 1), text.Split(';'), RegistryValueKind.MultiString); break;
                        case "ExpandString": key.SetValue(GetParam(commandInfo, 1), text, RegistryValueKind.ExpandString); break;
                        default: key.SetValue(GetParam(commandInfo, 1), text, RegistryValueKind.String); break;
                    }
                }
                return true;
            }
            catch (FormatException)
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
        }

        /// <summary>
        /// SYSTem:REGistry:DATA? "key","name" : a registry value (binary in hex, multi strings joined by ';').
        /// </summary>
        private static bool GetRegistry(CommandInfo commandInfo)
        {
            string subKey;
            RegistryKey root = OpenKey(GetParam(commandInfo, 0), out subKey);
            using (RegistryKey key = root.OpenSubKey(subKey))
            {
                object value = key == null ? null : key.GetValue(GetParam(commandInfo, 1));
                if (value == null)
                {
                    AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                    return false;
                }
                byte[] bytes = value as byte[];
                string[] strings = value as string[];
                Entity.WriteToOutBuffer(bytes != null ? BitConverter.ToString(bytes).Replace("-", string.Empty)
                    : strings != null ? string.Join(";", strings) : Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            return true;
        }

        /// <summary>
        /// SYSTem:REGistry:DELete "key","name" : deletes a value (or the key when name is empty).
        /// </summary>
        private static bool DeleteRegistry(CommandInfo commandInfo)
        {
            string subKey;
            RegistryKey root = OpenKey(GetParam(commandInfo, 0), out subKey);
            string name = GetParam(commandInfo, 1);
            if (string.IsNullOrEmpty(name))
            {
                root.DeleteSubKeyTree(subKey, false);
                return true;
            }
            using (RegistryKey key = root.OpenSubKey(subKey, true))
            {
                if (key != null) key.DeleteValue(name, false);
            }
            return true;
        }

        /// <summary>
        /// SYSTem:REGistry:SAVE hive|ALL : flushes a hive (or all) to storage.
        /// </summary>
        private static bool SaveRegistry(CommandInfo commandInfo)
        {
            string hive = GetParam(commandInfo, 0);
            string subKey;
            if (hive == "ALL")
            {
                Registry.LocalMachine.Flush();
                Registry.ClassesRoot.Flush();
                Registry.CurrentUser.Flush();
                Registry.Users.Flush();
            }
            else OpenKey(hive, out subKey).Flush();
            return true;
        }

        #endregion

        #region Display

        /// <summary>
        /// DISPlay:BRIGhtness Percentage|Value,n : the backlight in percent or as value 0..255.
        /// </summary>
        private static bool SetDisplayBrightness(CommandInfo commandInfo)
        {
            bool percent = GetParam(commandInfo, 0) == "Percentage";
            double value;
            if (!TryGetInRange(commandInfo, 1, 0, percent ? 100 : 255, out value)) return false;
            SystemSettings.Brightness = (uint)Math.Round(percent ? value : value * 100 / 255);
            DRADETO.Core.Platform.BackLight.SetBackLightPercent(SystemSettings.Brightness);
            return true;
        }

        /// <summary>
        /// DISPlay:BRIGhtness? Percentage|Value : the backlight in percent or as value 0..255.
        /// </summary>
        private static bool QueryDisplayBrightness(CommandInfo commandInfo)
        {
            uint percent = SystemSettings.Brightness;
            Entity.WriteToOutBuffer(GetParam(commandInfo, 0) == "Percentage" ? percent.ToString(CultureInfo.InvariantCulture)
                : ((int)Math.Round(percent * 255 / 100.0)).ToString(CultureInfo.InvariantCulture));
            return true;
        }

        /// <summary>
        /// DISPlay:LANGuage name[,restart] : the language of the texts (applies after a restart).
        /// </summary>
        private static bool SetLanguage(CommandInfo commandInfo)
        {
            string name = GetParam(commandInfo, 0);
            string offered = DRADETOHost.Language;
            if (!string.IsNullOrEmpty(offered) && !offered.Split(',').Any(l => l.Trim().Equals(name, StringComparison.OrdinalIgnoreCase)))
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }
            Helper.SetCurrentLanguageName(name);
            if (ParseBool(GetParam(commandInfo, 1))) return SystemReboot(commandInfo);
            return true;
        }

        /// <summary>
        /// DISPlay:LANGuage? : the language of the texts.
        /// </summary>
        private static bool QueryLanguage(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(Helper.GetCurrentLanguageName());
            return true;
        }

        /// <summary>
        /// DIAGnostic:LANGuage:CONFig "a,b,c" : the languages the instrument offers.
        /// </summary>
        private static bool SetLanguageStr(CommandInfo commandInfo)
        {
            WriteHostField("Language", GetParam(commandInfo, 0));
            return true;
        }

        /// <summary>
        /// DIAGnostic:LANGuage:CONFig? : the languages the instrument offers.
        /// </summary>
        private static bool QueryLanguageStr(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(DRADETOHost.Language);
            return true;
        }

        /// <summary>
        /// DISPlay:MESSagebox "text" : shows a message on the screen (without waiting for it).
        /// </summary>
        private static bool DisplayMessagebox(CommandInfo commandInfo)
        {
            string text = GetParam(commandInfo, 0);
            return Done(PostToUI(() => MessageBox.Show(text)), commandInfo);
        }

        /// <summary>DISPlay:DECimals:CONTrol? : decimals of the block temperature.</summary>
        private static bool GetDisplayControllerDecimal(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(Controller.Entity.Decimals.ToString(CultureInfo.InvariantCulture));
            return true;
        }

        /// <summary>DISPlay:DECimals:CONTrol 0..3.</summary>
        private static bool SetDisplayControllerDecimal(CommandInfo commandInfo)
        {
            int decimals = int.Parse(GetParam(commandInfo, 0), CultureInfo.InvariantCulture);
            return OnUI(() => { ControlConfigSettings.ControlResolution = decimals; Controller.Entity.SetControllerDecimals(decimals); return true; });
        }

        /// <summary>DISPlay:DECimals:REF? : decimals of the external reference.</summary>
        private static bool GetDisplayRefDecimals(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(ExternalReferenceChannel.Entity.Decimals.ToString(CultureInfo.InvariantCulture));
            return true;
        }

        /// <summary>DISPlay:DECimals:REF 0..3.</summary>
        private static bool SetDisplayRefDecimals(CommandInfo commandInfo)
        {
            int decimals = int.Parse(GetParam(commandInfo, 0), CultureInfo.InvariantCulture);
            return OnUI(() => { ControlConfigSettings.ExternalResolution = decimals; ExternalReferenceChannel.Entity.SetExChannelDecimal(decimals); return true; });
        }

        /// <summary>DISPlay:DECimals:CHTemp? : decimals of the channels' temperatures.</summary>
        private static bool GetCHTempDecimals(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(ElectricitySettings.CHTemperatureResolution.ToString(CultureInfo.InvariantCulture));
            return true;
        }

        /// <summary>DISPlay:DECimals:CHTemp 0..3.</summary>
        private static bool SetCHTempDecimals(CommandInfo commandInfo)
        {
            int decimals = int.Parse(GetParam(commandInfo, 0), CultureInfo.InvariantCulture);
            return OnUI(() =>
            {
                Electricity.Entity.SetCH1TempDecimals(decimals);
                Electricity.Entity.SetCH2TempDecimals(decimals);
                return true;
            });
        }

        /// <summary>DISPlay:DECimals:ELECtric? : decimals of the mA and V readings.</summary>
        private static bool GetCHElectricItemsDecimals(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(ElectricitySettings.CurrentVoltageResolution.ToString(CultureInfo.InvariantCulture));
            return true;
        }

        /// <summary>DISPlay:DECimals:ELECtric 0..4.</summary>
        private static bool SetCHElectricItemsDecimals(CommandInfo commandInfo)
        {
            int decimals = int.Parse(GetParam(commandInfo, 0), CultureInfo.InvariantCulture);
            return OnUI(() =>
            {
                Electricity.Entity.SetVoltageDecimals(decimals);
                Electricity.Entity.SetMilliAmpereDecimals(decimals);
                return true;
            });
        }

        /// <summary>
        /// DISPlay:HOME? : 1 while the main screen is shown (no dialog above it).
        /// </summary>
        private static bool QueryDisplayBackToHome(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(ToText(Application.OpenForms.Count <= 1));
            return true;
        }

        /// <summary>
        /// DISPlay:HOME : closes the dialogs above the main screen.
        /// </summary>
        private static bool SetDisplayBackToHome(CommandInfo commandInfo)
        {
            return OnUI(() =>
            {
                List<Form> forms = Application.OpenForms.Cast<Form>().Skip(1).Reverse().ToList();
                foreach (Form form in forms) form.Close();
                return true;
            });
        }

        /// <summary>
        /// DISPlay:THEMe? : the selected theme.
        /// </summary>
        private static bool GetSystemThemeName(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(SystemSettings.SelectedThemeName);
            return true;
        }

        /// <summary>
        /// DISPlay:THEMe:ALLNames? : the installed themes (their files beside the program), comma-separated.
        /// </summary>
        private static bool GetSystemThemesAllName(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(string.Join(",", ThemeResourceManager.GetThemeNames()));
            return true;
        }

        /// <summary>
        /// DISPlay:THEMe name[,restart] : selects a theme (applies after a restart).
        /// </summary>
        private static bool SetSystemTheme(CommandInfo commandInfo)
        {
            string name = ThemeResourceManager.GetThemeNames().FirstOrDefault(t => t.Equals(GetParam(commandInfo, 0), StringComparison.OrdinalIgnoreCase));
            if (name == null)
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }
            SystemSettings.SelectedThemeName = name;
            if (ParseBool(GetParam(commandInfo, 1))) return SystemReboot(commandInfo);
            return true;
        }

        #endregion

        #region Identity and host

        /// <summary>DIAGnostic:IDN? : the instrument's serial number.</summary>
        private static bool GetSerialNumber(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(DRADETOHost.SerialNumber);
            return true;
        }

        /// <summary>DIAGnostic:IDN sn.</summary>
        private static bool SetSerialNumber(CommandInfo commandInfo)
        {
            WriteHostField("SerialNumber", GetParam(commandInfo, 0));
            return true;
        }

        /// <summary>DIAGnostic:MODel? : the instrument's model.</summary>
        private static bool GetModel(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(DRADETOHost.Model);
            return true;
        }

        /// <summary>DIAGnostic:MODel model.</summary>
        private static bool SetModel(CommandInfo commandInfo)
        {
            WriteHostField("Model", GetParam(commandInfo, 0));
            return true;
        }

        /// <summary>DIAGnostic:TAG? : the instrument's tag.</summary>
        private static bool GetTag(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(ReadHostField("Tag"));
            return true;
        }

        /// <summary>DIAGnostic:TAG tag.</summary>
        private static bool SetTag(CommandInfo commandInfo)
        {
            WriteHostField("Tag", GetParam(commandInfo, 0));
            return true;
        }

        /// <summary>DIAGnostic:NAMe? : the instrument's name.</summary>
        private static bool GetName(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(ReadHostField("Name"));
            return true;
        }

        /// <summary>DIAGnostic:NAMe name.</summary>
        private static bool SetName(CommandInfo commandInfo)
        {
            WriteHostField("Name", GetParam(commandInfo, 0));
            return true;
        }

        /// <summary>DIAGnostic:GUID? : the instrument's GUID.</summary>
        private static bool GetGuid(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(ReadHostField("Guid"));
            return true;
        }

        /// <summary>DIAGnostic:GUID guid.</summary>
        private static bool SetGuid(CommandInfo commandInfo)
        {
            Guid guid;
            if (!Guid.TryParse(GetParam(commandInfo, 0), out guid))
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
            WriteHostField("Guid", guid.ToString());
            return true;
        }

        /// <summary>DIAGnostic:HOST? field : a field of the host profile.</summary>
        private static bool QueryHostFieldValue(CommandInfo commandInfo)
        {
            if (IsGuarded(DRADETOHost.ProfileName, GetParam(commandInfo, 0), commandInfo)) return false;
            Entity.WriteToOutBuffer(ReadHostField(GetParam(commandInfo, 0)));
            return true;
        }

        /// <summary>DIAGnostic:HOST field,value.</summary>
        private static bool SetHostFieldValue(CommandInfo commandInfo)
        {
            if (IsGuarded(DRADETOHost.ProfileName, GetParam(commandInfo, 0), commandInfo)) return false;
            WriteHostField(GetParam(commandInfo, 0), GetParam(commandInfo, 1));
            return true;
        }

        /// <summary>
        /// DIAGnostic:RANGe? : the block's range in °C "lower,upper".
        /// </summary>
        private static bool GetRange(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(string.Format("{0},{1}", ToText(DRADETOHost.RangeLow), ReadHostField("RangeHigh")));
            return true;
        }

        /// <summary>
        /// DIAGnostic:RANGe lower,upper,password : the block's range in °C; needs the factory admin password.
        /// </summary>
        private static bool SetRange(CommandInfo commandInfo)
        {
            double lower, upper;
            if (!TryGetDouble(commandInfo, 0, out lower) || !TryGetDouble(commandInfo, 1, out upper)) return false;
            if (!CheckFactoryPassword(commandInfo, 2)) return false;
            if (lower >= upper)
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }
            WriteHostField("RangeLow", ToText(lower));
            WriteHostField("RangeHigh", ToText(upper));
            return true;
        }

        /// <summary>
        /// DIAGnostic:PROFile? "file",section,key : a value of a profile file below the profiles folder.
        /// </summary>
        private static bool QueryProfileFieldValue(CommandInfo commandInfo)
        {
            string file = Path.Combine(FilePath.Profiles, GetParam(commandInfo, 0).Replace('\\', Path.DirectorySeparatorChar));
            if (IsGuarded(file, GetParam(commandInfo, 2), commandInfo)) return false;
            Entity.WriteToOutBuffer(new iProfile(file).GetValue(GetParam(commandInfo, 1), GetParam(commandInfo, 2), string.Empty));
            return true;
        }

        /// <summary>
        /// DIAGnostic:PROFile "file",section,key,"value".
        /// </summary>
        private static bool SetProfileFieldValue(CommandInfo commandInfo)
        {
            string file = Path.Combine(FilePath.Profiles, GetParam(commandInfo, 0).Replace('\\', Path.DirectorySeparatorChar));
            if (IsGuarded(file, GetParam(commandInfo, 2), commandInfo)) return false;
            new iProfile(file).SetValue(GetParam(commandInfo, 1), GetParam(commandInfo, 2), GetParam(commandInfo, 3));
            return true;
        }

        /// <summary>
        /// DIAGnostic:VERSion[:PRODuct]? [ALL|"name"] : the program's version, or "name:version;..."
        /// of its assemblies (ALL), or of the named one.
        /// </summary>
        private static bool QureyAppVersion(CommandInfo commandInfo)
        {
            string name = GetParam(commandInfo, 0);
            if (string.IsNullOrEmpty(name))
            {
                Entity.WriteToOutBuffer(DRADETOHost.AppVersion.ToString());
                return true;
            }
            var assemblies = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName())
                .Where(a => name == "ALL" || a.Name.Equals(name, StringComparison.OrdinalIgnoreCase)).ToList();
            if (assemblies.Count == 0)
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }
            Entity.WriteToOutBuffer(string.Join(";", assemblies.Select(a => a.Name + ":" + a.Version).ToArray()));
            return true;
        }

        /// <summary>
        /// The host flags of the features: 0 HART, 1 TASK, 2 Electric, 3 WLAN, 4 BLE, 5 TopExt.
        /// </summary>
        private static readonly string[] FeatureKeys = { "HARTEnable", "TASKEnable", "ElectricEnable", "WLANEnable", "BLEEnable", "TopExtEnable" };

        /// <summary>
        /// The host keys a feature parameter names (all for ALL or none).
        /// </summary>
        private static string[] GetFeatureKeys(string feature)
        {
            switch (feature)
            {
                case null:
                case "ALL": return FeatureKeys;
                case "HART": return new[] { FeatureKeys[0] };
                case "TASK": return new[] { FeatureKeys[1] };
                case "Electric": return new[] { FeatureKeys[2] };
                case "WLAN": return new[] { FeatureKeys[3] };
                case "BLE": return new[] { FeatureKeys[4] };
                default: return new[] { FeatureKeys[int.Parse(feature, CultureInfo.InvariantCulture)] };
            }
        }

        /// <summary>
        /// DIAGnostic:FEATures:ENABle? [feature] : the feature flags (1|0), comma-separated.
        /// </summary>
        private static bool QueryFunctionEnable(CommandInfo commandInfo)
        {
            bool dummy;
            Entity.WriteToOutBuffer(string.Join(",", GetFeatureKeys(GetParam(commandInfo, 0))
                .Select(k => ToText(bool.TryParse(ReadHostField(k), out dummy) && dummy)).ToArray()));
            return true;
        }

        /// <summary>
        /// DIAGnostic:FEATures:ENABle [feature,]bool : switches feature flags.
        /// </summary>
        private static bool SetFunctionEnable(CommandInfo commandInfo)
        {
            string feature = commandInfo.ParamInfo.Length > 1 ? GetParam(commandInfo, 0) : null;
            bool on = ParseBool(GetParam(commandInfo, commandInfo.ParamInfo.Length - 1));
            foreach (string key in GetFeatureKeys(feature)) WriteHostField(key, on.ToString());
            return true;
        }

        /// <summary>
        /// DIAGnostic:CalDueDate? : "enabled,year,month,day" of the instrument's calibration due date.
        /// </summary>
        private static bool GetCalDueDate(CommandInfo commandInfo)
        {
            DateTime due = DRADETOCalibration.CalDueDate;
            Entity.WriteToOutBuffer(string.Format("{0},{1},{2},{3}", ToText(DRADETOCalibration.CalDueDateEnable), due.Year, due.Month, due.Day));
            return true;
        }

        /// <summary>
        /// DIAGnostic:CalDueDate enabled[,year,month,day].
        /// </summary>
        private static bool SetCalDueDate(CommandInfo commandInfo)
        {
            if (GetParam(commandInfo, 1) != null)
            {
                double y, m, d;
                if (!TryGetDouble(commandInfo, 1, out y) || !TryGetDouble(commandInfo, 2, out m) || !TryGetDouble(commandInfo, 3, out d)) return false;
                try
                {
                    DRADETOCalibration.CalDueDate = new DateTime((int)y, (int)m, (int)d);
                }
                catch (ArgumentOutOfRangeException)
                {
                    AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                    return false;
                }
            }
            DRADETOCalibration.CalDueDateEnable = ParseBool(GetParam(commandInfo, 0));
            return true;
        }

        #endregion

        #region System diagnostics

        /// <summary>
        /// DIAGnostic:SYSTem:REBoot : restarts the program.
        /// </summary>
        private static bool SystemReboot(CommandInfo commandInfo)
        {
            return Done(PostToUI(DRADETO.Core.Platform.PlatformHelper.ReBoot), commandInfo);
        }

        /// <summary>
        /// DIAGnostic:SYSTem:INFOs:VOLTages? : the electrical board's rails (+5, -5, +2.5, -2.5,
        /// CH A 24 V, CH B 24 V, 5.8 V) and the controller's supply voltage and current.
        /// </summary>
        private static bool GetSystemVoltages(CommandInfo commandInfo)
        {
            ElectricityVoltageValue v = Electricity.Entity.VoltageValue;
            Entity.WriteToOutBuffer(string.Join(",", new[]
            {
                ToText(v.PositiveV5), ToText(v.NegativeV5), ToText(v.PositiveV2_5), ToText(v.NegativeV2_5), ToText(v.ChaV24Value),
                ToText(v.ChbV24Value), ToText(v.V5_8), ToText(LiveData.ControlRelatedData.SupplyVoltage), ToText(LiveData.ControlRelatedData.SupplyCurrent)
            }));
            return true;
        }

        /// <summary>
        /// DIAGnostic:SYSTem:INFOs:SCREen? : "width,height" in pixels.
        /// </summary>
        private static bool GetScreenPixels(CommandInfo commandInfo)
        {
            System.Drawing.Rectangle bounds = Screen.PrimaryScreen.Bounds;
            Entity.WriteToOutBuffer(string.Format("{0},{1}", bounds.Width, bounds.Height));
            return true;
        }

        /// <summary>
        /// DIAGnostic:SYSTem:LNKRun "program" : the program started with the system (host field
        /// "StartupProgram").
        /// </summary>
        private static bool RestStartupProgram(CommandInfo commandInfo)
        {
            WriteHostField("StartupProgram", GetParam(commandInfo, 0));
            return true;
        }

        /// <summary>
        /// DIAGnostic:MEMory? : "working set,managed memory" in bytes.
        /// </summary>
        private static bool GetSystemMemory(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(string.Format("{0},{1}", Environment.WorkingSet, GC.GetTotalMemory(false)));
            return true;
        }

        /// <summary>
        /// DIAGnostic:CPU? : the program's CPU use in percent since it started.
        /// </summary>
        private static bool QueryCpuPercent(CommandInfo commandInfo)
        {
            Process p = Process.GetCurrentProcess();
            double elapsed = (DateTime.Now - p.StartTime).TotalMilliseconds * Environment.ProcessorCount;
            Entity.WriteToOutBuffer(ToText(elapsed <= 0 ? 0 : Math.Round(p.TotalProcessorTime.TotalMilliseconds * 100 / elapsed, 1)));
            return true;
        }

        /// <summary>
        /// DIAGnostic:WRITe? n : a reply of n characters (a test of the link).
        /// </summary>
        private static bool WriteOutBuffers(CommandInfo commandInfo)
        {
            double count;
            if (!TryGetInRange(commandInfo, 0, 0, 1000000, out count)) return false;
            StringBuilder sb = new StringBuilder((int)count);
            for (int i = 0; i < (int)count; i++) sb.Append((char)('0' + i % 10));
            Entity.WriteToOutBuffer(sb.ToString());
            return true;
        }

        /// <summary>
        /// DIAGnostic:WRITe:CLEar : the out buffer is sent with each reply; nothing is kept to clear.
        /// </summary>
        private static bool OutBufferClear(CommandInfo commandInfo)
        {
            return true;
        }

        /// <summary>
        /// DIAGnostic:SCREen:CHECker n[,seconds] : n 0 sounds the prompt; n 1.. fills the screen
        /// with a test colour for some seconds (3 when not given).
        /// </summary>
        private static bool ScreenAndAudioCheckCommand(CommandInfo commandInfo)
        {
            double n, seconds = 3;
            if (!TryGetDouble(commandInfo, 0, out n)) return false;
            if (GetParam(commandInfo, 1) != null && !TryGetDouble(commandInfo, 1, out seconds)) return false;
            if (n == 0)
            {
                Sound.Prompt();
                return true;
            }
            System.Drawing.Color[] colors = { System.Drawing.Color.Red, System.Drawing.Color.Green, System.Drawing.Color.Blue,
                System.Drawing.Color.White, System.Drawing.Color.Black };
            System.Drawing.Color color = colors[((int)n - 1) % colors.Length];
            return Done(PostToUI(() =>
            {
                Form check = new Form { FormBorderStyle = FormBorderStyle.None, WindowState = FormWindowState.Maximized, BackColor = color, TopMost = true };
                Timer timer = new Timer { Interval = Math.Max(1, (int)(seconds * 1000)) };
                timer.Tick += (s, e) => { timer.Dispose(); check.Close(); };
                check.Click += (s, e) => check.Close();
                check.Show();
                timer.Start();
            }), commandInfo);
        }

        /// <summary>
        /// The folder of the logo images.
        /// </summary>
        private static string LogoFolder
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logo"); }
        }

        /// <summary>
        /// DIAGnostic:LOGO? : the logo images there are, comma-separated.
        /// </summary>
        private static bool GetExistLogoImagesName(CommandInfo commandInfo)
        {
            string[] names = Directory.Exists(LogoFolder) ? Directory.GetFiles(LogoFolder, "*.bmp").Select(Path.GetFileName).ToArray() : new string[0];
            Entity.WriteToOutBuffer(string.Join(",", names));
            return true;
        }

        /// <summary>
        /// DIAGnostic:LOGO name : the logo shown at start (host field "Logo").
        /// </summary>
        private static bool SetLogo(CommandInfo commandInfo)
        {
            string name = GetParam(commandInfo, 0);
            if (!File.Exists(Path.Combine(LogoFolder, name)))
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }
            WriteHostField("Logo", name);
            return true;
        }

        /// <summary>
        /// DIAGnostic:LOGO:DELete name : deletes a logo image.
        /// </summary>
        private static bool DeleteLogo(CommandInfo commandInfo)
        {
            string file = Path.Combine(LogoFolder, GetParam(commandInfo, 0));
            if (IsGuarded(file, null, commandInfo)) return false;
            if (!File.Exists(file))
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }
            File.Delete(file);
            return true;
        }

        /// <summary>
        /// DIAGnostic:BLOGo "file" : copies an image to the boot logo folder.
        /// </summary>
        private static bool SetBootLogo(CommandInfo commandInfo)
        {
            string file = GetPath(GetParam(commandInfo, 0));
            if (IsGuarded(file, null, commandInfo)) return false;
            if (!File.Exists(file))
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BootLogo");
            Directory.CreateDirectory(folder);
            File.Copy(file, Path.Combine(folder, Path.GetFileName(file)), true);
            return true;
        }

        #endregion

        #region Authorization

        /// <summary>
        /// True when the password is the marketer's (super manage) password; PasswordError otherwise.
        /// </summary>
        private static bool CheckAuthorizationPassword(CommandInfo commandInfo)
        {
            string password = GetParam(commandInfo, 0);
            if (password != null && password == AuthorityManager.SuperManagePassword) return true;
            AddMessageToErrorQueue(CustomError.PasswordError, commandInfo);
            return false;
        }

        /// <summary>
        /// DIAGnostic:AUTHoriaztion:ENABle bool : turns the authorization expiry on; turning it off
        /// takes DIAGnostic:AUTHoriaztion:WRITe with the password.
        /// </summary>
        private static bool SetDiagnosticAuthoriaztionEnableState(CommandInfo commandInfo)
        {
            if (!ParseBool(GetParam(commandInfo, 0)))
            {
                AddMessageToErrorQueue(CustomError.PasswordError, commandInfo);
                return false;
            }
            Marketing.Authoriaztion.AuthorizationExpiration.ExpirationEnable = true;
            return true;
        }

        /// <summary>
        /// DIAGnostic:AUTHoriaztion:ENABle? : "enabled,expired".
        /// </summary>
        private static bool GetDiagnosticAuthoriaztionEnableState(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(string.Format("{0},{1}", ToText(Marketing.Authoriaztion.AuthorizationExpiration.ExpirationEnable),
                ToText(Marketing.Authoriaztion.AuthorizationExpiration.IsExpired)));
            return true;
        }

        /// <summary>
        /// DIAGnostic:AUTHoriaztion:WRITe password,item,"value" : item 0 the expiry on (1) or off (0),
        /// item 1 the last valid day (yyyy-MM-dd).
        /// </summary>
        private static bool SetDiagnosticAuthoriaztion(CommandInfo commandInfo)
        {
            if (!CheckAuthorizationPassword(commandInfo)) return false;
            double item;
            if (!TryGetDouble(commandInfo, 1, out item)) return false;
            string value = GetParam(commandInfo, 2);
            DateTime date;
            if (item == 0)
            {
                Marketing.Authoriaztion.AuthorizationExpiration.ExpirationEnable = ParseBool(value);
                return true;
            }
            if (item == 1 && DateTime.TryParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                Marketing.Authoriaztion.AuthorizationExpiration.ExpirationDate = date;
                return true;
            }
            AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
            return false;
        }

        /// <summary>
        /// DIAGnostic:AUTHoriaztion:READ? password,item : item 0 the expiry on (1|0), item 1 the last valid day.
        /// </summary>
        private static bool GetDiagnosticAuthoriaztion(CommandInfo commandInfo)
        {
            if (!CheckAuthorizationPassword(commandInfo)) return false;
            double item;
            if (!TryGetDouble(commandInfo, 1, out item)) return false;
            if (item == 0) Entity.WriteToOutBuffer(ToText(Marketing.Authoriaztion.AuthorizationExpiration.ExpirationEnable));
            else if (item == 1) Entity.WriteToOutBuffer(Marketing.Authoriaztion.AuthorizationExpiration.ExpirationDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            else
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }
            return true;
        }

        /// <summary>
        /// DIAGnostic:AUTHoriaztion:RESet password,item : item 0 turns the expiry off, item 1 sets the
        /// last valid day to today.
        /// </summary>
        private static bool ResetDiagnosticAuthoriaztion(CommandInfo commandInfo)
        {
            if (!CheckAuthorizationPassword(commandInfo)) return false;
            double item;
            if (!TryGetDouble(commandInfo, 1, out item)) return false;
            if (item == 0) Marketing.Authoriaztion.AuthorizationExpiration.ExpirationEnable = false;
            else if (item == 1) Marketing.Authoriaztion.AuthorizationExpiration.ExpirationDate = DateTime.Today;
            else
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }
            return true;
        }

        #endregion
    }
}
