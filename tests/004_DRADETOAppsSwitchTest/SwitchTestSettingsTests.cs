/*
 * Shows that SwitchTestSettings reads its values from the profile file under the Profiles folder
 * and writes each change straight back to it. The profile is written first because the class reads
 * it on first use. ControlSpeed, which the test does not write, is expected to read 60. The file
 * is then reopened with a new iProfile to see that Repeats and IsUseExTempValue were saved, under
 * the keys Repeats and IsUseEx, while untouched values keep their stored text.
 */
using DRADETO.Apps.SwitchTest;
using DRADETO.Core;
using SelreFen.IO.Profile;
using Xunit;

namespace Tests.SwitchTest
{
    public class SwitchTestSettingsTests
    {
        [Fact]
        public void SettingsAreLoadedFromTheProfileAndChangesAreSaved()
        {
            // The profile as an earlier run left it; the class reads it on first use.
            string path = string.Format(@"{0}\Applications\SwitchTestSettings.config", FilePath.Profiles);
            iProfile stored = new iProfile(path);
            stored.SetValue("SwitchTest", "TempStart", 30.5f);
            stored.SetValue("SwitchTest", "TempEnd", 80f);
            stored.SetValue("SwitchTest", "Repeats", 7);
            stored.SetValue("SwitchTest", "CHAEnable", true);

            Assert.Equal(30.5f, SwitchTestSettings.TempStart);
            Assert.Equal(80f, SwitchTestSettings.TempEnd);
            Assert.Equal(7, SwitchTestSettings.Repeats);
            Assert.True(SwitchTestSettings.ChaSwitchEnable);
            Assert.Equal(60f, SwitchTestSettings.ControlSpeed);

            SwitchTestSettings.Repeats = 3;
            SwitchTestSettings.IsUseExTempValue = true;

            iProfile reloaded = new iProfile(path);
            // Values come back as text, so the int 3 reads as "3" and the bool as "True".
            Assert.Equal("3", reloaded.GetValue("SwitchTest", "Repeats"));
            Assert.Equal("True", reloaded.GetValue("SwitchTest", "IsUseEx"));
            Assert.Equal("30.5", reloaded.GetValue("SwitchTest", "TempStart"));
        }
    }
}
