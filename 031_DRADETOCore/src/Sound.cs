using System.Media;

using DRADETO.Core.Settings;

namespace DRADETO.Core
{
    /// <summary>
    /// The instrument's beeps, given when prompt beeps are switched on.
    /// </summary>
    public static class Sound
    {
        /// <summary>
        /// Beeps for an error or a refused input.
        /// </summary>
        public static void Error()
        {
            if (SystemSettings.PromptBeepEnable) SystemSounds.Hand.Play();
        }

        /// <summary>
        /// Beeps for a prompt.
        /// </summary>
        public static void Prompt()
        {
            if (SystemSettings.PromptBeepEnable) SystemSounds.Asterisk.Play();
        }
    }
}
