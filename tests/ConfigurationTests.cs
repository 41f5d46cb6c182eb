using System.Windows.Forms;
using AppResources;
using Configuration;
using Xunit;

namespace ContactExpress.Tests
{
    public class ConfigurationTests
    {
        // Opens the set-up window in demo mode and types each word into its box and clicks Add,
        // closing any message box the form raises.
        static FormConfiguration Open(params string[] words)
        {
            var form = new FormConfiguration();
            form.Show();
            var box = (TextBox)form.Controls["55128"];
            var timer = new Timer { Interval = 200 };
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

        [Fact]
        public void Probe()
        {
            LauncherHost.PrimaryForm = new WordFilter();
            var form = Open("5461", "1456", "6541");
            Assert.Equal(2, ((ListView)form.Controls["55194"]).Items.Count);
        }
    }
}
