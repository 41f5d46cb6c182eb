/*
 * Exercises the mail-log archive window, the data store beneath it and the list exporter against a
 * throwaway SQLite database. NewDatabase points the static OleDbStore.DataSource at a fresh temp
 * file and seeds it, so each test that reads the store calls it first, and the archive forms
 * opened afterwards read that same database. Private controls and handlers are reached by
 * reflection. Windows opened by the code under test are read or closed from a Windows Forms timer,
 * whose Tick runs on the UI thread while those windows pump messages.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Collections;
using ContactExpress;
using ListViewExport;
using Lookup;
using Xunit;

namespace ContactExpress.Tests
{
    public class ArchiveTests
    {
        const string LogMail = "INSERT INTO MailLog (SentDate, Email, Subject, Sender, Server, Status, Error) VALUES (?, ?, ?, ?, ?, ?, ?)";

        /// <summary>
        /// Reads a private instance field by name through reflection; a misspelt name makes
        /// GetField return null and GetValue then throws, so the test fails instead of passing
        /// silently.
        /// </summary>
        static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        /// <summary>A new database holding four logged mails around 2015-04-04 and one black-listed address.</summary>
        static void NewDatabase()
        {
            // Each call names a new temp file, so rows seeded by one test never reach another;
            // later stores in the same test connect through this same static setting.
            OleDbStore.DataSource = "=;Driver=SQLite3;Database=" + Path.GetTempFileName() + ";Source=";
            var store = new OleDbStore();
            store.Connect(OleDbStore.DataSource);
            // The four mails bracket one day: the first is one second before it starts and the
            // last is exactly at the next midnight, so both edges of the day filter are tested.
            store.ExecuteStatement(LogMail, new DateTime(2015, 4, 3, 23, 59, 59), "before@a.org", "News", "me@a.org", "127.0.0.1", "sent", "");
            store.ExecuteStatement(LogMail, new DateTime(2015, 4, 4, 8, 0, 0), "first@a.org", "News", "me@a.org", "127.0.0.1", "sent", "");
            store.ExecuteStatement(LogMail, new DateTime(2015, 4, 4, 20, 0, 0), "refused@a.org", "News", "me@a.org", "127.0.0.1", "failed", "550 no such user");
            store.ExecuteStatement(LogMail, new DateTime(2015, 4, 5), "after@a.org", "News", "me@a.org", "127.0.0.1", "sent", "");
            store.ExecuteStatement("INSERT INTO BlackList (Email, AddedDate, Subject, Reason) VALUES (?, ?, ?, ?)", "no@b.org", new DateTime(2010, 1, 1), "Old", "asked");
            store.Disconnect();
        }

        /// <summary>
        /// Shows the form and pumps the message queue twenty times, so its Load handler and any
        /// queued work have run before the test reads its lists.
        /// </summary>
        static FormArchive Open(bool blackList)
        {
            var form = new FormArchive(blackList);
            form.Show();
            for (int i = 0; i < 20; i++)
                Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Flattens a private ListView into one string per row, joining its subitem texts with '|',
        /// so a whole row is compared in one assertion; the first subitem is the item text itself.
        /// </summary>
        static string[] Rows(FormArchive form, string list) =>
            Field<ListView>(form, list).Items.Cast<ListViewItem>().Select(item => string.Join("|", item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();

        [Fact]
        public void TheViewMenuOpensTheDemoArchiveWithTheMailsOfItsFixedDayOnly()
        {
            NewDatabase();
            AppResources.LauncherHost.PrimaryForm = new Configuration.WordFilter();
            string[] sent = null, failed = null;
            int tabs = 0;
            using (var main = new FormMain())
            using (var timer = new Timer { Interval = 300 })
            {
                // Reads the archive window that the menu opens, then closes it.
                timer.Tick += (s, e) =>
                {
                    // Ticks arrive only while the window opened by the menu click is pumping
                    // messages; until that window exists, each tick returns and polling continues
                    // every 300 ms.
                    FormArchive form = Application.OpenForms.OfType<FormArchive>().FirstOrDefault();
                    if (form == null)
                        return;
                    // Stopped first, so a later tick cannot read a form that is already closing.
                    timer.Stop();
                    sent = Rows(form, "sentList");
                    failed = Rows(form, "failedList");
                    tabs = Field<TabControl>(form, "mainTabControl").TabPages.Count;
                    // Closing the window lets PerformClick return, which ends the using blocks so
                    // the assertions below can run.
                    form.Close();
                };
                timer.Start();
                Field<ToolStripMenuItem>(main, "mailLogMenuItem").PerformClick();
            }
            // Only the two mails timed inside the day appear. The sent one is here, and the
            // refused one below carries its server error as an extra column.
            Assert.Equal(new[] { "2015-04-04 08:00:00.000|first@a.org|News|me@a.org|127.0.0.1|sent" }, sent);
            Assert.Equal(new[] { "2015-04-04 20:00:00.000|refused@a.org|News|me@a.org|127.0.0.1|failed|550 no such user" }, failed);
            // Mail-log mode has three tabs, compared with the single tab of black-list mode in the
            // next test.
            Assert.Equal(3, tabs);
        }

        [Fact]
        public void BlackListModeShowsTheWholeBlackListOnItsOnlyTab()
        {
            NewDatabase();
            using (var form = Open(true))
            {
                var tabs = Field<TabControl>(form, "mainTabControl");
                // Comparing the whole page sequence proves that the black-list page is the only
                // tab, not merely the first one.
                Assert.Equal(new[] { Field<TabPage>(form, "blackListPage") }, tabs.TabPages.Cast<TabPage>());
                Assert.True(tabs.TabPages[0].Visible);
                // The date column is written with milliseconds, the same pattern as the mail-log
                // rows.
                Assert.Equal(new[] { "no@b.org|2010-01-01 00:00:00.000|Old|asked" }, Rows(form, "archiveListView"));
            }
        }

        [Fact]
        public void TheGridStopsAtItsRowsAndAnEmptyScalarKeepsItsDefault()
        {
            NewDatabase();
            var store = new OleDbStore();
            store.Connect(OleDbStore.DataSource);
            store.ExecuteStatement("INSERT INTO BlackList (Email, AddedDate, Subject, Reason) VALUES (?, ?, ?, ?)", "yes@b.org", new DateTime(2011, 1, 1), "New", "asked");
            const string all = "SELECT Email FROM BlackList ORDER BY Email";
            // Two addresses are now listed, yet LoadGrid with these arguments returns 1. The cell
            // read at the last loaded row is the address that sorts first by Email.
            Assert.Equal(1, store.LoadGrid(all, 1, 1));
            Assert.Equal("no@b.org", store.GetCell(1, store.GetRowCount()));
            // A query that matches no row yields string 372, not null or an empty string.
            Assert.Equal(StringResources.GetString(372), store.QueryScalar("SELECT Email FROM BlackList WHERE Email = 'none@b.org'"));
            store.Disconnect();
        }

        [Fact]
        public void ExportWritesAHeaderAndOneLinePerRowEachFieldFollowedByTheSeparator()
        {
            string sep = (string)StringResources.GetString(442);
            var list = new ListView();
            list.Columns.Add("Mail");
            list.Columns.Add("Date" + StringResources.GetString(436));
            list.Items.Add(new ListViewItem(new[] { "a@b.org", "2015" }));
            list.Items.Add(new ListViewItem(new[] { "c" + sep + "@d.org", "x" + StringResources.GetString(454) }));
            string file = Path.GetTempFileName();

            // GetUninitializedObject builds the exporter without running any constructor, so only
            // the two fields set below are in place. The save dialog is never shown; its FileName
            // only carries the target path.
            var exporter = (ListViewExporter)FormatterServices.GetUninitializedObject(typeof(ListViewExporter));
            typeof(ListViewExporter).GetField("listView", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(exporter, list);
            typeof(ListViewExporter).GetField("saveDialog", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(exporter, new SaveFileDialog { FileName = file });
            // The confirmation box at the end is closed as soon as it shows.
            var timer = new Timer { Interval = 200 };
            // The forms are copied to an array first, because closing a form changes
            // Application.OpenForms during the loop.
            timer.Tick += (s, e) => { foreach (Form open in Application.OpenForms.Cast<Form>().ToArray()) if (open.Modal) open.Close(); };
            timer.Start();
            // OnFileOk is called directly with a null sender and null arguments, as the dialog
            // would call it once a file is chosen.
            typeof(ListViewExporter).GetMethod("OnFileOk", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(exporter, new object[] { null, null });
            timer.Stop();

            // Each field is followed by the separator, the last one included. Neither the
            // separator inside a cell nor strings 436 and 454 reach the file, so the second row's
            // split address is written joined.
            Assert.Equal(new[] { "Mail" + sep + "Date" + sep, "a@b.org" + sep + "2015" + sep, "c@d.org" + sep + "x" + sep }, File.ReadAllLines(file));
        }
    }
}
