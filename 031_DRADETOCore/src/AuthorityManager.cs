using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

using DRADETO.Core.Settings;
using SelreFen.IO.Profile;

namespace DRADETO.Core
{
    /// <summary>
    /// The passwords and the data-security switches. The data password is kept as its MD5 hash with
    /// the switches in the section "Authority" of the profile file Authority.config in
    /// <see cref="FilePath.Profiles_Config"/>; the factory, super and engineer passwords are set in
    /// the factory with the host settings (null while none is set, so nothing matches them).
    /// </summary>
    public static class AuthorityManager
    {
        const string Section = "Authority";

        static readonly iProfile _profile = new iProfile(Path.Combine(FilePath.Profiles_Config, "Authority.config"));

        static bool ReadBool(string key)
        {
            bool value;
            return bool.TryParse(_profile.GetValue(Section, key, null), out value) && value;
        }

        static string ReadHostPassword(string key)
        {
            string value = DRADETOHost.Read(key, null);
            return string.IsNullOrEmpty(value) ? null : value;
        }

        /// <summary>
        /// The MD5 hash of the data password (empty while none is set).
        /// </summary>
        public static string DataPassword
        {
            get { return _profile.GetValue(Section, "DataPassword", string.Empty); }
        }

        /// <summary>
        /// Keeps the given MD5 hash (see <see cref="GetPasswordMD5"/>) as the data password.
        /// </summary>
        public static void SetAuthorityDataPassword(string passwordMD5)
        {
            _profile.SetValue(Section, "DataPassword", passwordMD5);
        }

        /// <summary>
        /// The MD5 hash of a password as 32 lower-case hex digits.
        /// </summary>
        public static string GetPasswordMD5(string password)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(password ?? string.Empty));
                StringBuilder text = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash) text.Append(b.ToString("x2"));
                return text.ToString();
            }
        }

        /// <summary>
        /// Checks a typed password: right when it is not empty and is the data password (given as
        /// its MD5 hash) or one of the engineer-level passwords.
        /// </summary>
        public static bool ComparePassword(string password, string dataPassword, string[] engPasswords)
        {
            if (string.IsNullOrEmpty(password)) return false;
            if (!string.IsNullOrEmpty(dataPassword)
                && string.Equals(GetPasswordMD5(password), dataPassword, StringComparison.OrdinalIgnoreCase))
                return true;
            if (engPasswords != null)
            {
                foreach (string eng in engPasswords)
                {
                    if (!string.IsNullOrEmpty(eng) && eng == password) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The factory administrator's password.
        /// </summary>
        public static string FacturerAdminPassword
        {
            get { return ReadHostPassword("FacturerAdminPassword"); }
        }

        /// <summary>
        /// The super manager's password.
        /// </summary>
        public static string SuperManagePassword
        {
            get { return ReadHostPassword("SuperManagePassword"); }
        }

        /// <summary>
        /// The service engineer's password.
        /// </summary>
        public static string EngineerPassword
        {
            get { return ReadHostPassword("EngineerPassword"); }
        }

        /// <summary>
        /// Whether changing block data asks for the data password.
        /// </summary>
        public static bool EnabledBlockDataSecurity
        {
            get { return ReadBool("EnabledBlockDataSecurity"); }
            set { _profile.SetValue(Section, "EnabledBlockDataSecurity", value.ToString()); }
        }

        /// <summary>
        /// Whether changing the sensor library asks for the data password.
        /// </summary>
        public static bool EnabledSensorDataSecurity
        {
            get { return ReadBool("EnabledSensorDataSecurity"); }
            set { _profile.SetValue(Section, "EnabledSensorDataSecurity", value.ToString()); }
        }

        /// <summary>
        /// Whether changing tasks, instruments, results and data asks for the data password.
        /// </summary>
        public static bool EnabledTaskDataSecurity
        {
            get { return ReadBool("EnabledTaskDataSecurity"); }
            set { _profile.SetValue(Section, "EnabledTaskDataSecurity", value.ToString()); }
        }
    }
}
