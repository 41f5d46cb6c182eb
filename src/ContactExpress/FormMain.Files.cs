/*
 * Loads e-mail addresses into listViewEmail, either from one file picked in openFileDialog or from
 * every file under a folder picked in folderDialog. Both paths build a fresh AnalysisRequest and
 * feed raw text to its ExtractEmails, wrapped in StartListViewUpdate and EndListUpdate. Then they
 * show listPanel, resize the list beneath it and disable the matching panel controls before
 * refreshing counters and control states. StartSearch also greys out menuStrip and buttonStop
 * during the scan, clears StopMoteurRecherche while it runs, and ticks every found item
 * afterwards. The file route arms autoRefreshTimer when the dialog is confirmed, and
 * ProcessSelectedFile disarms it before loading.
 */
using ComponentOwl.BetterListView;
using AppResources;
using ContactExtraction;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace ContactExpress
{
    public partial class FormMain : Form
    {
        private void LoadEmailFile(string path)
        {
            // Any of three checks can clear this flag: the load throws, the trimmed text is empty,
            // or the text lacks a looked-up string. Any failure ends in the same message.
            bool loaded = true;
            // A throwaway RichTextBox that is never added to the form; it only serves to read the
            // file as plain text, and is disposed once its text is read.
            RichTextBox textBox = new System.Windows.Forms.RichTextBox();
            try
            {
                LoadRichTextFile(textBox, path, RichTextBoxStreamType.PlainText);
            }
            catch
            {
                loaded = false;
            }
            // The text is trimmed before its length is taken, so a file holding only whitespace
            // counts as empty.
            if (GetTextLength(TrimText(GetControlText(textBox))) == 0)
            {
                loaded = false;
            }
            // This runs even after a failed load; the empty text then fails here as well.
            if (!StringContains(GetControlText(textBox), LookupByIndex(14566)))
            {
                loaded = false;
            }

            if (!loaded)
            {
                ShowMessage(ReadIniValue(GetControlName(this), LookupByIndex(42034)), LauncherHost.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // The menu is re-enabled on failure so the user can pick another file.
                SetControlEnabled(menuStrip, true);
                DisposeObject(textBox);
                return;
            }

            SetControlText(this, LauncherHost.AppTitle);
            PumpMessages();
            // A new searchEngine is built for every load, with empty collections and an empty
            // string.
            searchEngine = new AnalysisRequest(new System.Collections.Specialized.StringCollection(), string.Empty, new System.Collections.Specialized.StringCollection(), true, false);
            StartListViewUpdate(listViewEmail);
            // The source is the file the text comes from.
            searchEngine.ExtractEmails((string)GetControlText(textBox), ref listViewEmail, path);
            DisposeObject(textBox);
            EndListUpdate(listViewEmail);

            int count = GetListViewItemCount(GetListViewItems(listViewEmail));
            Affiche_Compteur_Email(count.ToString());

            SetControlVisible(listPanel, true);
            // The list fills what bottomPanel2 leaves below listPanel. For example, with heights
            // of 500 and 40, the list is 460 high and sits at scrollOffset + 40.
            SetControlHeight(listViewEmail, GetControlHeight(bottomPanel2) - GetControlHeight(listPanel));
            SetControlTop(listViewEmail, scrollOffset + GetControlHeight(listPanel));

            IEnumerator controls = (IEnumerator)GetArrangedElements(GetControlControls(listPanel));
            try
            {
                while (AdvanceEnumerator(controls))
                {
                    Control control = (Control)GetEnumeratorValue(controls);
                    // Control names are upper-cased before the test. Every child of listPanel
                    // whose name contains the looked-up string is disabled.
                    if (StringContains(ToUpperText(GetControlName(control)), LookupByIndex(41778)))
                    {
                        SetControlEnabled(control, false);
                    }
                }
            }
            finally
            {
                // The enumerator is disposed only when it implements IDisposable.
                IDisposable disposable = controls as IDisposable;
                if (disposable != null)
                {
                    DisposeObject(disposable);
                }
            }

            UpdateCounters();
            UpdateControlStates();
        }

        private void StartSearch(object sender, EventArgs e)
        {
            PumpMessages();
            // PrepareSearch can veto the whole search before any dialog is shown.
            if (!PrepareSearch())
            {
                return;
            }

            SearchOption searchOption;
            bool found;
            string[] files;
            int index;
            FileInfo fileInfo;
            try
            {
                if (ShowCommonDialog(folderDialog) != DialogResult.OK)
                {
                    return;
                }

                searchOption = SearchOption.TopDirectoryOnly;
                // The question is asked only when the chosen folder has subfolders. Only a Yes
                // answer widens the scan to AllDirectories.
                if (((Array)GetSubdirectories(GetSelectedFolderPath(folderDialog))).Length != 0 && ShowMessage(ReadIniValue(GetControlName(this), LookupByIndex(42044)), LauncherHost.AppTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    searchOption = SearchOption.AllDirectories;
                }

                // The menu stays disabled for the whole scan. It is re-enabled after the loop and
                // again near the end of the method.
                SetControlEnabled(menuStrip, false);
                found = true;
                SetControlText(this, LauncherHost.AppTitle);
                SetControlText(buttonStop, ReadIniEntry(LookupByIndex(42024)));
                SetControlEnabled(buttonStop, false);
                // The folder is listed once, inside the try, so a listing error (such as a
                // subfolder that cannot be read) ends in the nothing-found message.
                files = new string[0];
                try
                {
                    files = (string[])GetFilesInDirectory(GetSelectedFolderPath(folderDialog), LookupByIndex(42054), searchOption);
                }
                catch
                {
                    found = false;
                }
                // An empty folder takes the same path as a failed listing: show the message,
                // restore the menu and the stop button text, then return.
                if (files.Length == 0)
                {
                    found = false;
                }
                if (!found)
                {
                    ShowMessage(ReadIniValue(GetControlName(this), LookupByIndex(42064)), LauncherHost.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    SetControlEnabled(menuStrip, true);
                    SetControlText(buttonStop, ReadIniEntry(LookupByIndex(41002)));
                    SetControlEnabled(buttonStop, true);
                    return;
                }

                searchEngine = new AnalysisRequest(new System.Collections.Specialized.StringCollection(), string.Empty, new System.Collections.Specialized.StringCollection(), true, false);
                StopMoteurRecherche = false;
                StartListViewUpdate(listViewEmail);
                for (index = 0; index != files.Length; index++)
                {
                    // Messages are pumped before and after each file so the window keeps
                    // repainting during a long scan.
                    PumpMessages();
                    fileInfo = new FileInfo(files[index]);
                    // Only files under 10,000,000 bytes are read. A file of 9,999,999 bytes is
                    // scanned, but one of exactly 10,000,000 is skipped. Extensions are
                    // lower-cased before being compared with the two excluded values, so letter
                    // case does not matter.
                    if (GetFileLength(fileInfo) < 10000000L && AreStringsDifferent(ToLowerText(GetFileExtension(fileInfo)), LookupByIndex(42074)) && AreStringsDifferent(ToLowerText(GetFileExtension(fileInfo)), LookupByIndex(42086)))
                    {
                        // A file that can't be read (locked, or gone since the listing) is skipped.
                        try
                        {
                            searchEngine.ExtractEmails((string)ReadFileText(files[index]), ref listViewEmail, files[index]);
                        }
                        catch (IOException) { }
                        catch (UnauthorizedAccessException) { }
                        PumpMessages();
                    }
                }
                SetControlEnabled(menuStrip, true);
            }
            catch { }

            // This sits outside the try, so the list update is closed even when the scan throws
            // part-way.
            EndListUpdate(listViewEmail);

            SetControlVisible(listPanel, true);
            SetControlHeight(listViewEmail, GetControlHeight(bottomPanel2) - GetControlHeight(listPanel));
            SetControlTop(listViewEmail, scrollOffset + GetControlHeight(listPanel));

            IEnumerator controls = (IEnumerator)GetArrangedElements(GetControlControls(listPanel));
            try
            {
                while (AdvanceEnumerator(controls))
                {
                    Control control = (Control)GetEnumeratorValue(controls);
                    if (StringContains(ToUpperText(GetControlName(control)), LookupByIndex(41778)))
                    {
                        SetControlEnabled(control, false);
                    }
                }
            }
            finally
            {
                IDisposable disposable = controls as IDisposable;
                if (disposable != null)
                {
                    DisposeObject(disposable);
                }
            }

            IEnumerator<BetterListViewItem> items = ((BetterListViewElementCollection<BetterListViewItem>)GetListViewItems(listViewEmail)).GetEnumerator();
            try
            {
                while (AdvanceEnumerator(items))
                {
                    // Every harvested item is ticked, so all of them start out selected.
                    SetItemChecked(items.Current, true);
                    PumpMessages();
                }
            }
            finally
            {
                if (items != null)
                {
                    DisposeObject(items);
                }
            }

            StopMoteurRecherche = true;
            UpdateCounters();
            UpdateControlStates();
            SetControlEnabled(menuStrip, true);
            SetControlEnabled(buttonStop, true);
            SetControlText(buttonStop, ReadIniEntry(LookupByIndex(41002)));

            // The export, import and save items are shown only when at least one address was
            // found.
            if (GetListViewItemCount(GetListViewItems(listViewEmail)) <= 0)
            {
                return;
            }

            SetToolStripItemVisible(exportMenuItem, true);
            SetToolStripItemVisible(importMenuItem2, true);
            SetToolStripItemVisible(menuItemSave, true);
        }

        private void OnOpenFileMenuClick(object sender, EventArgs e)
        {
            // When the service is not running, this click only initialises the application and no
            // dialog is shown.
            if (!LauncherHost.IsServiceRunning)
            {
                InitializeApplication();
                return;
            }

            // The filter is built from the app title and three looked-up strings.
            SetDialogFilter(openFileDialog, JoinFourStrings(LauncherHost.AppTitle, LookupByIndex(39238), ReadIniEntry(LookupByIndex(42098)), LookupByIndex(39324)));
            // The file name is cleared so the dialog does not offer the previous choice.
            SetDialogFileName(openFileDialog, string.Empty);
            ShowCommonDialog(openFileDialog);
        }

        private void OnOpenFileDialogFileOk(object sender, CancelEventArgs e)
        {
            // Confirming a file only arms the timer here; the file itself is loaded later.
            SetTimerEnabled(autoRefreshTimer, true);
        }

        private void ProcessSelectedFile(object sender, EventArgs e)
        {
            // The timer is switched off before loading, so it stays off until the dialog is
            // confirmed again.
            SetTimerEnabled(autoRefreshTimer, false);
            LoadEmailsFromFile((string)GetFileName(openFileDialog));
        }

        // Reads back a list in any of the three layouts the save writes (records end with string
        // 14796): six fields joined by string 22748 (address, the four cells the filter reads,
        // checked state), address and site joined by string 442, or the address alone.
        internal void LoadEmailsFromFile(string path)
        {
            StartListViewUpdate(listViewEmail);
            foreach (string line in ((string)ReadFileText(path)).Split(new string[] { LookupByIndex(14796) }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] fields = line.Split(new string[] { LookupByIndex(22748) }, StringSplitOptions.None);
                bool ownLayout = fields.Length == 6;
                if (!ownLayout)
                    fields = line.Split(new string[] { LookupByIndex(442) }, StringSplitOptions.None);
                if (listViewEmail.Items.ContainsKey(fields[0]))
                    continue;
                BetterListViewItem item = new BetterListViewItem();
                item.Text = fields[0];
                item.Name = fields[0];
                for (int index = 1; index < 5; index++)
                    item.SubItems.Add(index < fields.Length ? fields[index] : string.Empty);
                item.Checked = ownLayout && fields[5] == bool.TrueString;
                listViewEmail.Items.Add(item);
            }
            EndListUpdate(listViewEmail);
            StopMoteurRecherche = true;
            SetControlVisible(listPanel, true);
            SetControlHeight(listViewEmail, GetControlHeight(bottomPanel2) - GetControlHeight(listPanel));
            SetControlTop(listViewEmail, scrollOffset + GetControlHeight(listPanel));
            UpdateCounters();
            UpdateControlStates();
            if (GetListViewItemCount(GetListViewItems(listViewEmail)) > 0)
            {
                SetToolStripItemVisible(exportMenuItem, true);
                SetToolStripItemVisible(importMenuItem2, true);
                SetToolStripItemVisible(menuItemSave, true);
            }
        }

        // Saves the list as the browser window's writer does: licensed only, same dialog filter,
        // layout chosen by the filter index; the own layout carries the three cells the filter
        // reads where that writer, whose list has no such cells, writes them empty.
        private void OnSaveMenuClick(object sender, EventArgs e)
        {
            if (!LauncherHost.IsServiceRunning)
            {
                InitializeApplication();
                return;
            }
            SetDialogFilter(saveFileDialog, JoinFourStrings(LauncherHost.AppTitle, LookupByIndex(39238), ReadIniEntry(LookupByIndex(39312)), LookupByIndex(39324)));
            saveFileDialog.FilterIndex = 1;
            SetDialogFileName(saveFileDialog, string.Empty);
            if (ShowCommonDialog(saveFileDialog) == DialogResult.OK)
                SaveEmailsToFile((string)GetFileName(saveFileDialog), saveFileDialog.FilterIndex);
        }

        internal void SaveEmailsToFile(string path, int layout)
        {
            string text = string.Empty;
            string separator = LookupByIndex(22748);
            foreach (BetterListViewItem item in listViewEmail.Items)
            {
                if (layout == 2)
                    text += item.Text + LookupByIndex(442) + item.SubItems[1].Text + LookupByIndex(14796);
                else if (layout == 3)
                    text += item.Text + LookupByIndex(14796);
                else
                    text += item.Text + separator + item.SubItems[1].Text + separator + item.SubItems[2].Text + separator + item.SubItems[3].Text + separator + item.SubItems[4].Text + separator + item.Checked.ToString() + LookupByIndex(14796);
            }
            if (text.Length > 0)
                File.WriteAllText(path, text);
        }

        // Exports the whole list with the program's exporter, which has no demo check.
        private void OnExportMenuClick(object sender, EventArgs e)
        {
            new ListViewExport.ListViewExporter(listViewEmail, false);
        }

        private void OnClearMenuClick(object sender, EventArgs e)
        {
            listViewEmail.Items.Clear();
            UpdateCounters();
            UpdateControlStates();
        }
    }
}
