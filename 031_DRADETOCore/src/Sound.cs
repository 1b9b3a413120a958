using System.IO;
using System.Media;

using DRADETO.Core.Platform;
using DRADETO.Core.Settings;

namespace DRADETO.Core
{
    /// <summary>
    /// The instrument's beeps, given when prompt beeps are switched on.
    /// </summary>
    public static class Sound
    {
        /// <summary>
        /// Whether there is a sound device to beep on: under Mono the system sounds go to ALSA,
        /// whose player never ends where the machine has no sound card (no /dev/snd), so each
        /// beep would keep a thread busy for good.
        /// </summary>
        private static readonly bool CanBeep = !PlatformHelper.IsMono || Directory.Exists("/dev/snd");

        /// <summary>
        /// Beeps for an error or a refused input.
        /// </summary>
        public static void Error()
        {
            if (SystemSettings.PromptBeepEnable && CanBeep) SystemSounds.Hand.Play();
        }

        /// <summary>
        /// Beeps for a prompt.
        /// </summary>
        public static void Prompt()
        {
            if (SystemSettings.PromptBeepEnable && CanBeep) SystemSounds.Asterisk.Play();
        }
    }
}
