/*
 * Each test builds a fresh FormMain and drives it the way its own controls would. Field reads
 * private fields and Call invokes private handlers by name and argument count. Answering runs an
 * action while a timer closes each modal dialog the action opens. AddRow fills the list directly
 * with five-cell rows, and Cells reads them back, so results can be compared as string arrays.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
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
    // The address list's jobs, run through the main window's own handlers. Numbered strings are
    // the stand-in's numbers: an imported text must hold string 14566 to be read, and a folder
    // import lists the files named like string 42054.
    public class AddressListTests
    {
        /// <summary>
        /// PrimaryForm is set before the window is built and MainForm only after it exists. Each
        /// call replaces both, so in a test with two windows MainForm is the later one.
        /// </summary>
        private static FormMain NewMainWindow()
        {
            LauncherHost.PrimaryForm = new WordFilter();
            FormMain form = new FormMain();
            LauncherHost.MainForm = form;
            return form;
        }

        /// <summary>
        /// The lookup covers fields declared on FormMain. An unknown name makes GetField return
        /// null, and GetValue then throws NullReferenceException.
        /// </summary>
        private static object Field(FormMain form, string name) =>
            typeof(FormMain).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);

        /// <summary>
        /// Only non-public instance methods are searched. Single throws if no overload, or more
        /// than one, has that many parameters.
        /// </summary>
        private static void Call(FormMain form, string name, params object[] args) =>
            typeof(FormMain).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)
                .Single(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(form, args);

        // Runs action while a timer answers each modal window it opens (answer, when given, then
        // its accept button) and returns the windows' captions. The answer is posted, so that
        // a window it opens in turn gets its own timer tick.
        private static List<string> Answering(Action action, Action<Form> answer = null)
        {
            // Dialogs already handled are remembered, so one that stays open across several ticks
            // gets only one answer.
            var answered = new List<Form>();
            using (var timer = new Timer { Interval = 300 })
            {
                timer.Tick += (s, e) =>
                {
                    // The last modal form in OpenForms is the most recently opened one. The timer
                    // ticks at all because a modal dialog's own message loop dispatches timer
                    // messages while ShowDialog blocks.
                    Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                    if (dialog == null || answered.Contains(dialog))
                        return;
                    answered.Add(dialog);
                    dialog.BeginInvoke(new Action(() =>
                    {
                        answer?.Invoke(dialog);
                        // The answer may already have closed the dialog, for example by clicking
                        // one of its buttons; clicking again would act on a closed window.
                        if (!dialog.Visible)
                            return;
                        if (dialog.AcceptButton != null)
                            dialog.AcceptButton.PerformClick();
                        else
                            dialog.Close();
                    }));
                };
                timer.Start();
                // The action runs synchronously; it returns only after every dialog it opened has
                // been answered and closed.
                action();
            }
            // Captions come back in the order the dialogs were answered, so the last entry is the
            // final dialog shown.
            return answered.Select(f => f.Text).ToList();
        }

        /// <summary>
        /// Each call gives a new, empty folder under the temp path; nothing deletes it.
        /// </summary>
        private static string TempFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Cell 0 becomes both Text and Name, so name lookups find the row. The loop reads cells 1
        /// to 4, so callers must pass exactly five strings or more, else it throws
        /// IndexOutOfRangeException.
        /// </summary>
        private static void AddRow(FormMain form, params string[] cells)
        {
            var item = new BetterListViewItem { Text = cells[0], Name = cells[0] };
            for (int i = 1; i < 5; i++)
                item.SubItems.Add(cells[i]);
            form.listViewEmail.Items.Add(item);
        }

        /// <summary>
        /// This reads cells 0 to 4 and throws for a row with fewer cells.
        /// </summary>
        private static string[] Cells(BetterListViewItem item) =>
            Enumerable.Range(0, 5).Select(i => item.SubItems[i].Text).ToArray();

        [Fact]
        public void ImportingATextFileListsEachNewAddressOnceWithItsFile()
        {
            // GetTempFileName creates the file empty; the next line fills it.
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "14566\nAnna.Berg@Example.org, bob@mail.example.com\nanna.berg@example.org again\n");
            using (FormMain form = NewMainWindow())
            {
                ((OpenFileDialog)Field(form, "importFileDialog")).FileName = file;
                // progressTimer's tick, which the import dialog's FileOk starts.
                Call(form, "UpdateControlStates", form, EventArgs.Empty);

                // The mixed-case address and its later lower-case repeat give one row, stored in
                // lower case. Rows keep the order of first appearance.
                Assert.Equal(new[] { "anna.berg@example.org", "bob@mail.example.com" }, form.listViewEmail.Items.Select(i => i.Text));
                // The second cell holds the path of the file the address came from; the other
                // three cells stay empty.
                Assert.Equal(new[] { "bob@mail.example.com", file, "", "", "" }, Cells(form.listViewEmail.Items[1]));
                Assert.Equal("2", ((Label)Field(form, "labelListViewEmail")).Text);
                Assert.True(((ToolStripItem)Field(form, "menuItemSave")).Available);
                // After the import, Stop and Browse are usable again.
                Assert.True(form.buttonStop.Enabled);
                Assert.True(((Button)Field(form, "buttonBrowse")).Enabled);
            }
        }

        [Fact]
        public void AnEmptyFileGivesTheMessageAndNoRow()
        {
            // The file is left empty, so it lacks the text an import needs and nothing is read.
            string file = Path.GetTempFileName();
            using (FormMain form = NewMainWindow())
            {
                ((OpenFileDialog)Field(form, "importFileDialog")).FileName = file;
                List<string> dialogs = Answering(() => Call(form, "UpdateControlStates", form, EventArgs.Empty));

                // Exactly one message appears, captioned with the program title.
                Assert.Equal(new[] { LauncherHost.AppTitle }, dialogs);
                Assert.Empty(form.listViewEmail.Items);
                Assert.True(form.menuStrip.Enabled);
            }
        }

        [Fact]
        public void ImportingAFolderReadsItsFilesAndSubfoldersAndTicksThem()
        {
            string folder = TempFolder();
            File.WriteAllText(Path.Combine(folder, "42054"), "dora@firma.de");
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            File.WriteAllText(Path.Combine(folder, "sub", "42054"), "eve@sub.example.net");
            using (FormMain form = NewMainWindow())
            {
                var folderDialog = (FolderBrowserDialog)Field(form, "folderDialog");
                folderDialog.SelectedPath = folder;
                // The folder dialog, then Yes to the question about subfolders.
                Assert.Equal(2, Answering(() => Call(form, "StartSearch", form, EventArgs.Empty)).Count);

                // The scan order of files and subfolders is not fixed, so the texts are sorted
                // before comparing.
                Assert.Equal(new[] { "dora@firma.de", "eve@sub.example.net" }, form.listViewEmail.Items.Select(i => i.Text).OrderBy(t => t));
                Assert.All(form.listViewEmail.Items, i => Assert.True(i.Checked));

                // A folder with nothing to read: the folder dialog and the nothing-found message,
                // and the Stop button works again.
                folderDialog.SelectedPath = TempFolder();
                Assert.Equal(2, Answering(() => Call(form, "StartSearch", form, EventArgs.Empty)).Count);
                Assert.True(form.buttonStop.Enabled);
                // The two rows from the first scan are kept; an empty scan adds nothing and
                // removes nothing.
                Assert.Equal(2, form.listViewEmail.Items.Count);

                // A file that another program holds locked is skipped; the scan reads the rest.
                folderDialog.SelectedPath = TempFolder();
                string locked = Path.Combine(folderDialog.SelectedPath, "42054");
                File.WriteAllText(locked, "fay@locked.example.net");
                Directory.CreateDirectory(Path.Combine(folderDialog.SelectedPath, "sub"));
                File.WriteAllText(Path.Combine(folderDialog.SelectedPath, "sub", "42054"), "gus@sub.example.net");
                // FileShare.None keeps the file locked for the whole scan; the lock ends when the
                // using block closes the stream.
                using (new FileStream(locked, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                    Answering(() => Call(form, "StartSearch", form, EventArgs.Empty));
                Assert.Contains("gus@sub.example.net", form.listViewEmail.Items.Select(i => i.Text));
                Assert.DoesNotContain("fay@locked.example.net", form.listViewEmail.Items.Select(i => i.Text));
            }
        }

        [Fact]
        public void AddingByHandPutsCheckedGreenRowsOnTop()
        {
            using (FormMain form = NewMainWindow())
            {
                // This existing row lets the test show that new rows go above it.
                AddRow(form, "anna@example.org", "", "", "", "");
                // Validate hands over what the dialog lists (with the stand-in, string 23966, the
                // characters it keeps, lets no typed address through, so the rows are listed here).
                Answering(() => Call(form, "ImportEmailsToList", form, EventArgs.Empty), dialog =>
                {
                    // Only the ticked rows are handed over.
                    var list = (ListView)dialog.Controls.Find("4792", true).Single();
                    list.Items.Add("zoe@example.com").Checked = true;
                    list.Items.Add("unticked@example.com");
                    ((Button)dialog.Controls.Find("24244", true).Single()).PerformClick();
                });

                // The added row is at index 0, ahead of the row that was already there.
                BetterListViewItem row = form.listViewEmail.Items[0];
                Assert.Equal(new[] { "zoe@example.com", "15442", "", "42000", "22826" }, Cells(row));
                Assert.True(row.Checked);
                Assert.Equal(Color.LightGreen, row.BackColor);
                // Only one row was added, because the unticked address was not handed over.
                Assert.Equal(2, form.listViewEmail.Items.Count);
                Assert.True(((CheckBox)Field(form, "checkBoxBoldMatches")).Checked);
                Assert.True(((ToolStripItem)Field(form, "exportMenuItem")).Available);
            }
        }

        [Fact]
        public void TheSearchBoxAndTheCategoryBoxesTickRows()
        {
            using (FormMain form = NewMainWindow())
            {
                AddRow(form, "Anna@Example.org", "", "", "", "");
                AddRow(form, "bob@test.de", "", "", "", "22826");
                AddRow(form, "carl@test.de", "", "", "", "");
                var box = (TextBox)Field(form, "searchTextBox");
                Func<bool[]> ticked = () => form.listViewEmail.Items.Select(i => i.Checked).ToArray();

                // The box is given ordinary text colour before each search is run.
                box.ForeColor = Color.Black;
                // Whitespace alone ticks nothing.
                box.Text = "   ";
                Call(form, "HandleSearchKeyDown", box, new KeyEventArgs(Keys.Return));
                Assert.Equal(new[] { false, false, false }, ticked());

                // Surrounding spaces are ignored and case does not matter, so " EXAMPLE " matches
                // only the first row. That row is ticked and shown in bold.
                box.Text = " EXAMPLE ";
                Call(form, "HandleSearchKeyDown", box, new KeyEventArgs(Keys.Return));
                Assert.Equal(new[] { true, false, false }, ticked());
                Assert.True(form.listViewEmail.Items[0].Font.Bold);

                // The match stays ticked (its Tag); the box adds the rows of status string 22826.
                ((CheckBox)Field(form, "checkBoxBoldMatches")).Checked = true;
                Assert.Equal(new[] { true, true, false }, ticked());
                // With ticked rows present, the clear menu item is enabled.
                Assert.True(((ToolStripItem)Field(form, "clearMenuItem")).Enabled);
            }
        }

        [Fact]
        public void ExportWritesTheHeaderAndEveryRow()
        {
            // A new folder ensures no file of that name exists yet.
            string file = Path.Combine(TempFolder(), "list.txt");
            using (FormMain form = NewMainWindow())
            {
                AddRow(form, "anna@example.org", "example.org", "", "42000", "22826");
                // The save dialog gets the file name, then the exporter's message is closed.
                List<string> dialogs = Answering(() => Call(form, "OnExportMenuClick", form, EventArgs.Empty), dialog =>
                {
                    // Every editable drop-down in the save dialog gets the path, whichever one
                    // holds the file name.
                    foreach (ComboBox name in Descendants(dialog).OfType<ComboBox>().Where(c => c.DropDownStyle == ComboBoxStyle.DropDown))
                        name.Text = file;
                });

                // The exporter's closing message is the last dialog, captioned with the program
                // title.
                Assert.Equal(LauncherHost.AppTitle, dialogs.Last());
                // A header line, then the row: each cell ends with string 442, the separator.
                string[] lines = File.ReadAllLines(file);
                Assert.Equal(2, lines.Length);
                // The expected line is one string: each of the five cells is followed by the
                // separator, so an empty cell leaves two separators in a row.
                Assert.Equal("anna@example.org442example.org44244242000442" + "22826442", lines[1]);
            }
        }

        /// <summary>
        /// Walks depth first, listing each control before its children.
        /// </summary>
        private static IEnumerable<Control> Descendants(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));

        [Fact]
        public void ASavedListOpensAgainInEachLayoutAndClearEmptiesIt()
        {
            string file = Path.GetTempFileName();
            using (FormMain saved = NewMainWindow())
            using (FormMain opened = NewMainWindow())
            {
                AddRow(saved, "anna@example.org", "example.org", "", "42000", "22826");
                AddRow(saved, "bob@test.de", "test.de", "", "", "");
                // Only the first row is ticked, so reloading can show whether the tick survives.
                saved.listViewEmail.Items[0].Checked = true;
                var clear = (ToolStripMenuItem)Field(opened, "clearMenuItem");

                // In layout 1 all five cells and the ticks come back unchanged.
                saved.SaveEmailsToFile(file, 1);
                opened.LoadEmailsFromFile(file);
                Assert.Equal(saved.listViewEmail.Items.Select(Cells), opened.listViewEmail.Items.Select(Cells));
                Assert.Equal(new[] { true, false }, opened.listViewEmail.Items.Select(i => i.Checked));
                Assert.Equal("2", ((Label)Field(opened, "labelListViewEmail")).Text);

                // Clearing empties the list and sets the count label to 0.
                clear.PerformClick();
                Assert.Empty(opened.listViewEmail.Items);
                Assert.Equal("0", ((Label)Field(opened, "labelListViewEmail")).Text);

                // In layout 2 only the address and domain cells return, and the tick does not.
                saved.SaveEmailsToFile(file, 2);
                opened.LoadEmailsFromFile(file);
                Assert.Equal(new[] { "anna@example.org", "example.org", "", "", "" }, Cells(opened.listViewEmail.Items[0]));
                Assert.False(opened.listViewEmail.Items[0].Checked);

                clear.PerformClick();
                // In layout 3 only the address returns. After the clear the list holds just the
                // two reloaded rows, so index 1 is the second saved row.
                saved.SaveEmailsToFile(file, 3);
                opened.LoadEmailsFromFile(file);
                Assert.Equal(new[] { "bob@test.de", "", "", "", "" }, Cells(opened.listViewEmail.Items[1]));
            }
        }
    }
}
