namespace DRADETO.Core.Platform
{
    /// <summary>
    /// The display's backlight. This machine's display has no backlight the program can set, so
    /// the level is only kept in the settings (<see cref="Settings.SystemSettings.Brightness"/>).
    /// </summary>
    public static class BackLight
    {
        /// <summary>
        /// Sets the backlight to the given percent of full brightness.
        /// </summary>
        public static void SetBackLightPercent(uint percent)
        {
        }
    }
}
