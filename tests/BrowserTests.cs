/*
 * Drives the contact-scraping browser window through its private handlers, called by reflection,
 * without loading any real page. A MouseAutomationForm is installed once as the shared automation
 * form. Its ClickRequested and ReleaseRequested flags are read and set in place of real mouse
 * events, so the automatic run can be stepped one page at a time. Two tests open the mailing
 * window or the about box; a polling timer finds and closes these while the handler under test is
 * still running.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using AppResources;
using MouseAutomation;
using Xunit;

namespace ContactExpress.Tests
{
    public class BrowserTests
    {
        /// <summary>
        /// Invokes a private instance method by name; an exception thrown inside comes back wrapped
        /// in a TargetInvocationException.
        /// </summary>
        private static object Call(Form form, string name, params object[] args)
        {
            return form.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, args);
        }

        private static T Field<T>(Form form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        private static FormNavigateur NewBrowser()
        {
            // Created only on the first call and kept in the static field, so later tests reuse
            // the same automation form and its flags.
            if (LauncherHost.AutomationForm == null)
                LauncherHost.AutomationForm = new MouseAutomationForm();
            return new FormNavigateur();
        }

        [Fact]
        public void PageScanListsOnlyTextThatPassesTheAddressRules()
        {
            using (var form = NewBrowser())
            {
                var list = Field<ListView>(form, "listViewContacts");
                // With the stand-in string table the pattern (string 38860) finds "38860", which
                // holds no string 14566, so the rules turn it down: the list and counter stay as they were.
                Call(form, "Scraping_Balise", "Contact: 14566 38860 and 38860.");
                Call(form, "Scraping_Balise", "no marker 38860");
                Assert.Empty(list.Items);
                Assert.Equal("39140", Field<Label>(form, "lblCompteur").Text);
                Assert.False(Field<MenuStrip>(form, "menuStrip").Enabled);

                // The address passes while the list is still empty. The same text is then added,
                // so the first rejected case below is turned down only as a duplicate.
                Assert.True((bool)Call(form, "AdresseValide", "abc14566x15650"));
                list.Items.Add("abc14566x15650", "abc14566x15650", -1);
                // Each other case differs from the accepted form in one way: a shorter start, no
                // middle part, no end, an extra 19468 piece, 21 more characters, or a trailing
                // space and 39090.
                foreach (string rejected in new[] { "abc14566x15650", "ab14566x15650", "abc", "abc14566x",
                    "abc19468z14566x15650", "abc14566x15650" + new string('y', 21), "abc14566x15650 39090" })
                    Assert.False((bool)Call(form, "AdresseValide", rejected), rejected);

                // Enter on an address that is no URI leaves the page as it is.
                Field<TextBox>(form, "txtAdresse").Text = "no address";
                // The handler is called with Keys.Return, as if Enter had been released in the
                // address box.
                Call(form, "txtAdresse_KeyUp", form, new KeyEventArgs(Keys.Return));
                // A null Url shows that no navigation was started.
                Assert.Null(Field<WebBrowser>(form, "webBrowser").Url);
            }
        }

        [Fact]
        public void AutomaticRunClicksOncePerLoadedPageAndStops()
        {
            using (var form = NewBrowser())
            {
                var mouse = (MouseAutomationForm)LauncherHost.AutomationForm;
                form.GetType().GetField("aideAffichee", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, true);
                Call(form, "BoutonScraper_Click", form, EventArgs.Empty);
                // Starting the run requests a click at once and disables the scrape button until
                // the run ends.
                Assert.True(mouse.ClickRequested);
                Assert.False(Field<Button>(form, "btnScraper").Enabled);

                // After the first wait no release has been requested; by the second wait the click
                // is requested again, one click for each loaded page.
                Call(form, "ApresAttendre", form, EventArgs.Empty);
                Assert.False(mouse.ReleaseRequested);
                Call(form, "ApresAttendre", form, EventArgs.Empty);
                Assert.True(mouse.ClickRequested);

                // Toggling stops the run: the click request is dropped and the button is enabled
                // again.
                Call(form, "BasculerScraping", form, EventArgs.Empty);
                Assert.False(mouse.ClickRequested);
                Assert.True(Field<Button>(form, "btnScraper").Enabled);

                // Restarted, the run ends by itself once every point of the area has had its page.
                Call(form, "BasculerScraping", form, EventArgs.Empty);
                // Each pass marks the release as done and lets the wait move on to the next point.
                // The cap of 1000 pages only keeps a run that never ends from hanging the test.
                for (int page = 0; page < 1000 && mouse.ClickRequested; page++)
                {
                    mouse.ReleaseRequested = true;
                    Call(form, "ApresAttendre", form, EventArgs.Empty);
                }
                Assert.False(mouse.ClickRequested);
                Assert.True(Field<Button>(form, "btnScraper").Enabled);
                // A finished run also stops timer1, so no further wait fires.
                Assert.False(Field<Timer>(form, "timer1").Enabled);
            }
        }

        [Fact]
        public void SendingAMessageHandsTheTickedAddressesToTheMailingWindow()
        {
            // The closer fills this from the mailing window's list before closing the window, so
            // it stays null if the window never opens.
            string recipients = null;
            var closer = new Timer { Interval = 200 };
            closer.Tick += (s, e) =>
            {
                foreach (Form open in Application.OpenForms)
                    if (open is htmlmail.csharp.FormSendMail mail)
                    {
                        foreach (ListViewItem item in mail.ListViewRecipients.Items)
                            recipients += item.Text + " " + item.Checked + " " + item.BackColor.Name + ";";
                        mail.Close();
                        break;
                    }
            };
            using (var form = NewBrowser())
            {
                var list = Field<ListView>(form, "listViewContacts");
                list.Items.Add("abc14566x15650").Checked = true;
                list.Items.Add("def14566x15650").Checked = false;
                closer.Start();
                Call(form, "FEnvoyerMessage", form, EventArgs.Empty);
                closer.Stop();
            }
            // Only the ticked address arrives, already checked and coloured GhostWhite; the
            // unticked one is left out.
            Assert.Equal("abc14566x15650 True GhostWhite;", recipients);
        }

        [Fact]
        public void CreatingAFileInDemoShowsTheAboutBoxAndWritesNothing()
        {
            // With the service flag off the program runs as a demo, so creating the file shows the
            // about box instead of writing.
            LauncherHost.IsServiceRunning = false;
            string file = Path.Combine(Path.GetTempPath(), "browser-export-test.csv");
            // Deleted first, so File.Exists at the end proves that this run wrote nothing.
            File.Delete(file);
            int aboutShown = 0;
            var closer = new Timer { Interval = 200 };
            closer.Tick += (s, e) =>
            {
                foreach (Form open in Application.OpenForms)
                    if (open is FormAbout) { aboutShown++; open.Close(); break; }
            };
            using (var form = NewBrowser())
            {
                Field<ListView>(form, "listViewContacts").Items.Add("abc14566x15650").SubItems.Add("page");
                Field<SaveFileDialog>(form, "SaveFileDialogCreerFichier").FileName = file;
                closer.Start();
                // Called as the save dialog would call it once a name is chosen; the timer closes
                // the about box and counts it.
                Call(form, "SaveFileDialogCreerFichier_FileOk", form, new CancelEventArgs());
                closer.Stop();
            }
            Assert.Equal(1, aboutShown);
            Assert.False(File.Exists(file));
        }
    }
}
