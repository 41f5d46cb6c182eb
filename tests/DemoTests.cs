/*
 * Checks the demo behaviour. The licence window refuses a key and leaves the service flag off. The
 * lead-capture window checks its two fields, writes a marker file only when both are valid, and
 * stays hidden once that marker exists.
 */
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using AppResources;
using ContactExpress;
using Lookup;
using Xunit;

namespace ContactExpress.Tests
{
    public class DemoTests
    {
        [Fact]
        public void ActivationIsRefusedAndTheProgramStaysInDemoMode()
        {
            using (var form = new FormLicence())
            {
                form.Show();
                form.textBoxKey.Text = "ABCD-1234";
                form.buttonActivate.PerformClick();
                Assert.Contains("refused", form.labelAnswer.Text);
                Assert.True(form.Visible);
            }
            Assert.False(LauncherHost.IsServiceRunning);
        }

        [Fact]
        public void LeadFormChecksItsFieldsWritesItsMarkerAndIsShownOnce()
        {
            // The marker path is the start-up folder joined with string 30634; it is deleted first
            // so the form asks again.
            string marker = Application.StartupPath + StringResources.GetString(30634);
            string at = (string)StringResources.GetString(14566);
            File.Delete(marker);
            var form = new FormDemoInfo();
            form.Show();
            // An empty phone, and then an email without string 14566, each leave the marker
            // unwritten; only the third, valid pair writes it.
            Submit(form, "", "me" + at + "example.org");
            Assert.False(File.Exists(marker));
            Submit(form, "0123456789", "me.example.org");
            Assert.False(File.Exists(marker));
            Submit(form, "0123456789", "me" + at + "example.org");
            Assert.True(File.Exists(marker));
            Assert.True(form.IsDisposed);

            using (var again = new FormDemoInfo())
            {
                again.Show();
                // With the marker present, the new form does not become visible even after Show.
                Assert.False(again.Visible);
            }
            File.Delete(marker);
            // A second file, named by string 31062, is removed as well.
            File.Delete((string)StringResources.GetString(31062));
        }

        private static void Submit(FormDemoInfo form, string phone, string email)
        {
            Field<TextBox>(form, "txtPhone").Text = phone;
            Field<TextBox>(form, "txtCompany").Text = email;
            Field<Button>(form, "btnOk").PerformClick();
        }

        private static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }
    }
}
