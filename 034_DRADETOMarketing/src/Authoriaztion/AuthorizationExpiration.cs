using System;
using System.Globalization;
using System.IO;

using DRADETO.Core;
using SelreFen.IO.Profile;

namespace DRADETO.Marketing.Authoriaztion
{
    /// <summary>
    /// The authorization-expiry record of the instrument: whether its authorization expires and on
    /// which date, kept in the section "Authorization" of the profile file Authorization.config in
    /// <see cref="FilePath.Profiles_Config"/>, and the check whether it has expired.
    /// </summary>
    public static class AuthorizationExpiration
    {
        const string Section = "Authorization";
        const string DateFormat = "yyyy-MM-dd";

        static readonly iProfile _profile = new iProfile(Path.Combine(FilePath.Profiles_Config, "Authorization.config"));

        /// <summary>
        /// Whether the authorization expires.
        /// </summary>
        public static bool ExpirationEnable
        {
            get
            {
                bool value;
                return bool.TryParse(_profile.GetValue(Section, "ExpirationEnable", null), out value) && value;
            }
            set { _profile.SetValue(Section, "ExpirationEnable", value.ToString()); }
        }

        /// <summary>
        /// The last day the authorization is valid (today when none is set).
        /// </summary>
        public static DateTime ExpirationDate
        {
            get
            {
                DateTime date;
                return DateTime.TryParseExact(_profile.GetValue(Section, "ExpirationDate", null), DateFormat,
                    CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? date : DateTime.Today;
            }
            set { _profile.SetValue(Section, "ExpirationDate", value.ToString(DateFormat, CultureInfo.InvariantCulture)); }
        }

        /// <summary>
        /// Whether the authorization has expired: it expires and today is after its last day.
        /// </summary>
        public static bool IsExpired
        {
            get { return ExpirationEnable && DateTime.Today > ExpirationDate.Date; }
        }
    }
}
