/*
 * Covers choosing the interface language and the INI reader that stores the choice. The two
 * language tests create Portable_Data under the start-up folder and set LauncherHost.CurrentPage
 * to German. They then check options.ini and the language file that SettingsReader now points at.
 * The last two tests use the reader alone on temp files.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AppResources;
using ContactExpress;
using Org.Mentalis.Files;
using Xunit;

namespace ContactExpress.Tests
{
    public class LanguageTests
    {
        [Fact]
        public void ChoosingALanguageStoresItAndOpensItsFile()
        {
            // Created up front, so options.ini can be written inside it.
            Directory.CreateDirectory(Path.Combine(Application.StartupPath, "Portable_Data"));
            LauncherHost.CurrentPage = "German";
            using (var form = new FormLanguage(true))
                form.SelectionLanguage();

            var options = new IniReader(Path.Combine(Application.StartupPath, "Portable_Data", "options.ini")) { Section = "Languages" };
            Assert.Equal("German", options.ReadString("Selected"));
            // DoNotAskLanguage is stored as Yes, yet the menu in the next test still asks again.
            Assert.Equal("Yes", options.ReadString("DoNotAskLanguage"));
            Assert.EndsWith("language_german.ini", LauncherHost.SettingsReader.Filename);
        }

        [Fact]
        public void TheLanguageMenuAsksAgainAndStoresTheNewChoice()
        {
            Directory.CreateDirectory(Path.Combine(Application.StartupPath, "Portable_Data"));
            LauncherHost.CurrentPage = "German";
            LauncherHost.PrimaryForm = new Configuration.WordFilter();
            using (var main = new FormMain())
            using (var timer = new Timer { Interval = 200 })
            {
                // The English flag is clicked in the language window that the menu opens.
                timer.Tick += (s, e) =>
                {
                    FormLanguage asked = Application.OpenForms.OfType<FormLanguage>().FirstOrDefault();
                    if (asked == null)
                        return;
                    timer.Stop();
                    PictureBox flag = asked.Controls.OfType<PictureBox>().Single(p => (string)p.Tag == "English");
                    // OnClick is protected on Control, so it is invoked by reflection to click the
                    // picture box as a user would.
                    typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(flag, new object[] { EventArgs.Empty });
                };
                timer.Start();
                ((ToolStripMenuItem)typeof(FormMain).GetField("languageMenuItem", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main)).PerformClick();
            }

            var options = new IniReader(Path.Combine(Application.StartupPath, "Portable_Data", "options.ini")) { Section = "Languages" };
            Assert.Equal("English", options.ReadString("Selected"));
            // English maps to the default language file, not to a file named after it.
            Assert.EndsWith("language_default.ini", LauncherHost.SettingsReader.Filename);
        }

        [Fact]
        public void IniReaderReadsBackWhatItWrote()
        {
            string file = Path.GetTempFileName();
            var ini = new IniReader(file) { Section = "One" };
            // The values are written with padding, as an integer, in mixed and lower case, and one
            // is deleted by writing null, to check how each reads back.
            ini.Write("Name", "  first ");
            ini.Write("Count", 7);
            ini.Write("Flag", "True");
            ini.Section = "Two";
            ini.Write("name", "second");
            ini.Write("Gone", "x");
            ini.Write("Gone", null);

            // A new reader uses a lower-case section and an upper-case key: names match regardless
            // of case, and the padding is trimmed.
            var back = new IniReader(file) { Section = "one" };
            Assert.Equal("first", back.ReadString("NAME"));
            Assert.Equal(7, back.ReadInteger("Count"));
            Assert.True(back.ReadBoolean("Flag"));
            Assert.False(back.ReadBoolean("Missing"));
            // The three-argument reads name their own section; the key removed by the null write
            // falls back to its default.
            Assert.Equal("second", back.ReadString("Two", "Name", "default"));
            Assert.Equal("default", back.ReadString("Two", "Gone", "default"));
            // Missing keys read back as false and 0.
            Assert.Equal(0, back.ReadInteger("Missing"));
        }

        [Fact]
        public void ReadIniEntryGivesBackTheKeyWithoutTranslation()
        {
            LauncherHost.SettingsReader = new IniReader(Path.GetTempFileName());
            // A key absent from the empty settings file comes back unchanged.
            Assert.Equal("Choose Language", LauncherHost.ReadIniEntry("Choose Language"));
        }
    }
}
