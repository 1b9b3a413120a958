/*
 * Holds one shared update profile, created on first access and returned as the same instance on
 * every later call.
 */
namespace DRADETO.RemoteUpdater
{
    /// <summary>
    /// The update service's settings.
    /// </summary>
    public static class UpdateService
    {
        private static UpdateProfile _updateProfile;

        public static UpdateProfile UpdateProfile
        {
            get
            {
                if (_updateProfile == null)
                    _updateProfile = new UpdateProfile();
                return _updateProfile;
            }
        }
    }
}
