/*
 * Checks how the keyword set-up window limits its words in demo mode and hands them over. Open
 * fills the list while a timer closes any modal message. Save passes the result to the WordFilter
 * held as LauncherHost.PrimaryForm, which each test replaces first so that earlier runs leave
 * nothing behind.
 */
using System.Windows.Forms;
using AppResources;
using Configuration;
using Org.Mentalis.Files;
using Xunit;

namespace ContactExpress.Tests
{
    // The search set-up window in demo mode, driven through its own controls (found by the names
    // its designer code gives them): words typed into the box and added with Add, then Save.
    public class ConfigurationTests
    {
        static FormConfiguration Open(params string[] words)
        {
            var form = new FormConfiguration();
            form.Show();
            // Controls are looked up by the keys their designer code gives them; a key that
            // matches no control makes the lookup return null.
            var box = (TextBox)form.Controls["55128"];
            // Closes the demo-limit message box that Add raises.
            var timer = new Timer { Interval = 200 };
            // The open forms are copied into an ArrayList first, because closing one changes
            // Application.OpenForms.
            timer.Tick += delegate { foreach (Form f in new System.Collections.ArrayList(Application.OpenForms)) if (f.Modal) f.Close(); };
            timer.Start();
            foreach (string word in words)
            {
                box.Focus();
                box.Text = word;
                ((Button)form.Controls["55440"]).PerformClick();
            }
            timer.Stop();
            return form;
        }

        static void Save(FormConfiguration form) => ((Button)form.Controls["38028"]).PerformClick();

        static WordFilter Filter => (WordFilter)LauncherHost.PrimaryForm;

        [Fact]
        public void DemoKeepsTwoKeywordsAcrossSetUps()
        {
            LauncherHost.PrimaryForm = new WordFilter();
            // Four words are offered. The padded copy of the first is not added, the second goes
            // in, and the third meets the two-word demo limit, which leaves two.
            var form = Open("5461", " 5461 ", "1456", "6541");
            Assert.Equal(new[] { "5461", "1456" }, Words(form));
            Save(form);

            // A second set-up starts from an empty list, and what it saves replaces the first one's.
            form = Open("4455", "6611", "1144");
            Save(form);
            // The first set-up's words are gone; the list holds only the two the second set-up
            // kept, with its third word cut off.
            Assert.Equal(new[] { "4455", "6611" }, Filter.Keywords.Cast());
        }

        [Fact]
        public void SaveHandsKeywordsCategoryAndModeToTheSearch()
        {
            LauncherHost.PrimaryForm = new WordFilter();
            var form = Open("5461");
            var category = (ComboBox)form.Controls["55944"];
            // Changing the category empties the word list, so the word added before the change is
            // lost.
            category.SelectedIndex = 2;
            Assert.Empty(Words(form));
            form.Controls["55128"].Text = "1456";
            ((Button)form.Controls["55440"]).PerformClick();
            ((TrackBar)form.Controls["56028"]).Value = 3;
            Save(form);

            // Save passes its values on, then closes and disposes the window.
            Assert.True(form.IsDisposed);
            Assert.True(Filter.IsInitialized);
            Assert.Equal(new[] { "1456" }, Filter.Keywords.Cast());
            Assert.Equal(3, Filter.Mode);
            Assert.Equal(category.Items[2], Filter.Result);
            Assert.Equal(Filter.Result, Filter.Source);
            // The chosen category is also written to the settings file in the start-up folder and
            // is read back here from section 38328.
            var ini = new IniReader(Application.StartupPath + "35338") { Section = "38328" };
            Assert.Equal(Filter.Result, ini.ReadString("55024"));
        }

        static string[] Words(FormConfiguration form)
        {
            var items = ((ListView)form.Controls["55194"]).Items;
            var words = new string[items.Count];
            for (int i = 0; i < words.Length; i++) words[i] = items[i].Text;
            return words;
        }
    }

    static class StringCollectionExtensions
    {
        public static string[] Cast(this System.Collections.Specialized.StringCollection words)
        {
            var array = new string[words.Count];
            words.CopyTo(array, 0);
            return array;
        }
    }
}
