/*
 * Tests that drive FormMain through a real message loop. OpenMainWindow fills LauncherHost's
 * static state and shows the window, and a timer closes any FormConfiguration that opens. It then
 * pumps events until Shown has fired. Each test checks what the shown window displays or how it
 * lays out and keeps rows, then disposes the form in finally, even when an assertion fails.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AppResources;
using ComponentOwl.BetterListView;
using Configuration;
using ContactExpress;
using Xunit;

namespace ContactExpress.Tests
{
    public class MainWindowTests
    {
        // Shows the main window as the start does: Load runs the splash until the window's timer
        // closes it, then Shown opens the window.
        private static FormMain OpenMainWindow()
        {
            // PrimaryForm and IsConnected are set before the form is constructed, and MainForm is
            // assigned before Show, so all of them are in place while Show runs the Load and Shown
            // handlers.
            LauncherHost.PrimaryForm = new WordFilter();
            LauncherHost.IsConnected = true;
            FormMain form = new FormMain();
            LauncherHost.MainForm = form;
            bool shown = false;
            form.Shown += (s, e) => shown = true;
            // The demo opens the search set-up when the window shows; it is closed unsaved.
            var closer = new Timer { Interval = 200 };
            // The timer is the Windows Forms one, so each tick runs on the UI thread inside
            // DoEvents; ToArray snapshots OpenForms because closing a form changes that collection
            // during the loop.
            closer.Tick += delegate { foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) if (f is FormConfiguration) f.Close(); };
            closer.Start();
            form.Show();
            Pump(() => shown);
            closer.Stop();
            return form;
        }

        /// <summary>
        /// Spins DoEvents with no sleep until done returns true or 20 seconds pass; a timeout fails
        /// the test through the final Assert.True rather than returning false.
        /// </summary>
        private static void Pump(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 20000)
                Application.DoEvents();
            Assert.True(done());
        }

        /// <summary>
        /// Searches nested controls too; Single throws when no control or more than one control has
        /// the name.
        /// </summary>
        private static Control Find(Form form, string name) => form.Controls.Find(name, true).Single();

        [Fact]
        public void LoadAndShownOpenTheWindowInDemoMode()
        {
            FormMain form = OpenMainWindow();
            try
            {
                Assert.True(form.Visible);
                Assert.Equal(LauncherHost.AppTitle, form.Text);
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is FormSplashScreen && f.Visible);
                // Not licensed: the demo's run-time timer runs.
                Assert.False(LauncherHost.IsServiceRunning);
                Assert.True(form.timerDemonstration.Enabled);
                Assert.Equal(LauncherHost.GetStatusText(), LauncherHost.Footer);
                // Without a language file, a caption read through (form name, key) shows its key.
                Assert.Equal("40850", ((ToolStripItem)typeof(FormMain).GetField("menuView", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form)).Text);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void EmailColumnFillsTheListAndButtonsHideBelow984Pixels()
        {
            FormMain form = OpenMainWindow();
            try
            {
                // A normal window state lets the ClientSize values set below resize the window
                // directly.
                form.WindowState = FormWindowState.Normal;
                Find(form, "listPanel").Visible = true;
                Control[] buttons = { Find(form, "buttonPause"), Find(form, "buttonBrowse"), Find(form, "buttonOptions") };

                form.ClientSize = new Size(1600, 700);
                // DoEvents processes the resize and layout messages before any width is read.
                Application.DoEvents();
                Assert.True(Find(form, "listPanel").Width >= 984);
                Assert.All(buttons, b => Assert.True(b.Visible));
                var columns = form.listViewEmail.Columns;
                // Column 0 takes the list's width minus column 1 and 50 pixels; for a list 1200
                // wide with column 1 at 300, column 0 is 850.
                Assert.Equal(form.listViewEmail.Width - columns[1].Width - 50, columns[0].Width);

                // At a client width of 1000 the panel drops below 984, so the three buttons hide
                // while the column rule still holds.
                form.ClientSize = new Size(1000, 700);
                Application.DoEvents();
                Assert.True(Find(form, "listPanel").Width < 984);
                Assert.All(buttons, b => Assert.False(b.Visible));
                Assert.Equal(form.listViewEmail.Width - columns[1].Width - 50, columns[0].Width);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void AjoutItemShowsTheRowOnceAndCountsIt()
        {
            FormMain form = OpenMainWindow();
            try
            {
                var item = new BetterListViewItem { Text = "anna@example.org", Name = "anna@example.org" };
                item.SubItems.Add("example.org");
                form.AjoutItem(item, false);
                // The twin repeats the first item's Text and Name and has no sub-item; AjoutItem
                // keeps only one row, and the count label reads 1.
                var twin = new BetterListViewItem { Text = "anna@example.org", Name = "anna@example.org" };
                form.AjoutItem(twin, false);

                Assert.Single(form.listViewEmail.Items);
                Assert.Equal("anna@example.org", form.listViewEmail.Items[0].Text);
                Assert.Equal("1", Find(form, "labelListViewEmail").Text);
            }
            finally
            {
                form.Dispose();
            }
        }
    }
}
