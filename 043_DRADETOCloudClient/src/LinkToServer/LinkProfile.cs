using System.Globalization;
using System.IO;

using DRADETO.Core;
using SelreFen.IO.Profile;

namespace DRADETO.CloudClient.LinkToServer
{
    /// <summary>
    /// The cloud link settings, kept in the section "Link" of the profile file LinkSettings.config
    /// in <see cref="FilePath.Profiles_Config"/>: the server's address and port, whether the link is
    /// on, logging, and the organization the device is bound to.
    /// </summary>
    public static class LinkProfile
    {
        const string Section = "Link";

        static readonly iProfile _profile = new iProfile(Path.Combine(FilePath.Profiles_Config, "LinkSettings.config"));

        /// <summary>
        /// Host name or address of the cloud server (this machine unless set).
        /// </summary>
        public static string ServerIP
        {
            get { return _profile.GetValue(Section, "ServerIP", "localhost"); }
            set { _profile.SetValue(Section, "ServerIP", value); }
        }

        /// <summary>
        /// TCP port of the cloud server.
        /// </summary>
        public static int ServerPort
        {
            get
            {
                int value;
                return int.TryParse(_profile.GetValue(Section, "ServerPort", null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 18830;
            }
            set { _profile.SetValue(Section, "ServerPort", value.ToString(CultureInfo.InvariantCulture)); }
        }

        /// <summary>
        /// Whether the cloud link is switched on.
        /// </summary>
        public static bool LinkedToServer
        {
            get { return ReadBool("LinkedToServer"); }
            set { _profile.SetValue(Section, "LinkedToServer", value.ToString()); }
        }

        /// <summary>
        /// Whether the cloud link writes its events to the log.
        /// </summary>
        public static bool LogEnable
        {
            get { return ReadBool("LogEnable"); }
            set { _profile.SetValue(Section, "LogEnable", value.ToString()); }
        }

        /// <summary>
        /// The organization the device is bound to (empty when none).
        /// </summary>
        public static string CompanyName
        {
            get { return _profile.GetValue(Section, "CompanyName", string.Empty); }
            set { _profile.SetValue(Section, "CompanyName", value ?? string.Empty); }
        }

        static bool ReadBool(string key)
        {
            bool value;
            return bool.TryParse(_profile.GetValue(Section, key, null), out value) && value;
        }
    }
}
