using System;
using System.IO;
using SelreFen.IO.Profile;
using DRADETO.Core;

namespace DRADETO.RemoteUpdater
{
    /// <summary>
    /// The update settings, kept in the section "RemoteUpdate" of Update.config in
    /// <see cref="FilePath.Profiles_Config"/>.
    /// </summary>
    public class UpdateProfile
    {
        const string Section = "RemoteUpdate";

        private readonly iProfile _profile;
        private bool _isAutoUpdate;

        public UpdateProfile()
        {
            _profile = new iProfile(Path.Combine(FilePath.Profiles_Config, "Update.config"));
            _isAutoUpdate = string.Equals(_profile.GetValue(Section, "IsAutoUpdate", "False"), "True", StringComparison.OrdinalIgnoreCase);
            ServerUrl = _profile.GetValue(Section, "ServerUrl", "http://127.0.0.1:18411/");
        }

        /// <summary>
        /// True when updates are looked for by themselves; written to the profile when set.
        /// </summary>
        public bool IsAutoUpdate
        {
            get { return _isAutoUpdate; }
            set
            {
                _isAutoUpdate = value;
                _profile.SetValue(Section, "IsAutoUpdate", value);
            }
        }

        /// <summary>
        /// Base address of the update server.
        /// </summary>
        public string ServerUrl { get; private set; }
    }
}
