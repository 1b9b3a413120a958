/*
 * Checks that StringsManager reads language files from the lang folder beside its own assembly,
 * and that switching the current language changes what GetString returns. It also checks that a
 * missing key or language gives a fallback instead of an error. WriteLanguage writes a language
 * file holding a single string, and each test uses names of its own so tests never read each
 * other's files. The Language collection keeps these tests from running alongside others that
 * change the current language, because that setting is shared process state.
 */
using System.IO;
using DRADETO.Resources;
using SelreFen.Resources.Strings;
using Xunit;

namespace Tests.Resources
{
    [Collection("Language")]
    public class StringsManagerTests
    {
        private static void WriteLanguage(string name, string nativeName, string englishName, string normalText)
        {
            // The lang folder beside the program's original file (not a shadow copy).
            string dir = Path.Combine(Path.GetDirectoryName(new System.Uri(typeof(StringsManager).Assembly.CodeBase).LocalPath), "lang");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, name + ".xml"),
                "<StringResource LangName=\"" + name + "\" NativeName=\"" + nativeName + "\" EnglishName=\"" + englishName + "\" IsSystematic=\"false\">" +
                "<String Key=\"Test_Normal\">" + normalText + "</String></StringResource>");
        }

        [Fact]
        public void SwitchingLanguageChangesTheTexts()
        {
            WriteLanguage("t1-A", "Alpha", "Alpha (English)", "Normal A");
            WriteLanguage("t1-B", "Beta", "Beta (English)", "Normal B");

            StringsManager.SetCurrentLanguage("t1-A");
            Assert.Equal("t1-A", StringsManager.GetCurrentLanguage());
            Assert.Equal("Normal A", StringsManager.GetString("Test_Normal"));

            StringsManager.SetCurrentLanguage("t1-B");
            Assert.Equal("t1-B", StringsManager.GetCurrentLanguage());
            Assert.Equal("Normal B", StringsManager.GetString("Test_Normal"));
            // A key the language lacks shows as the key itself.
            Assert.Equal("Test_Missing", StringsManager.GetString("Test_Missing"));
        }

        [Fact]
        public void LanguageInfoGivesTheNamesOrEmpty()
        {
            WriteLanguage("t2-C", "Gamma", "Gamma (English)", "Normal C");

            StringResource info = StringsManager.LoadStringResourceInfo("t2-C");
            Assert.Equal("Gamma", info.NativeName);
            Assert.Equal("Gamma (English)", info.EnglishName);
            Assert.False(info.IsSystematic);
            // An unknown language gives a resource that IsNullOrEmpty accepts, not an exception.
            Assert.True(StringResource.IsNullOrEmpty(StringsManager.LoadStringResourceInfo("t2-missing")));
        }
    }
}
