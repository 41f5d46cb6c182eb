/*
 * Search, checking and import handling for the main contact list. RunSearch is the core: it
 * restyles every row and decides which rows are checked from the search text and from several
 * category checkboxes. The search box handlers, checkbox handlers and timer tick all funnel into
 * it. Importing goes from OnImportClick to the file dialog, whose FileOk handler only enables
 * progressTimer. The UpdateControlStates handler then loads the chosen file. StopMoteurRecherche
 * is false while a search or a load is running and true once it ends.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using ComponentOwl.BetterListView;
using System.Drawing;
using System.Data.OleDb;
using System.Data.Odbc;
using Configuration;
using AppResources;

namespace ContactExpress
{
    public partial class FormMain : Form
    {

        // recherche dans la liste
        private void RunSearch()
        {
            // StopMoteurRecherche stays false until the end of the method; the early return below
            // leaves it false and skips UpdateControlStates.
            StopMoteurRecherche = false;
            if (hasManualEmails) return;

            listViewEmail.BeginUpdate();

            // The query is lowercased and trimmed, and so is the row text it is compared with.
            string searchText = searchTextBox.Text.ToLower().Trim();
            bool searchActive = false;
            int matchCount = 0;

            // A search counts only when the box is not showing its dim-coloured placeholder and
            // the trimmed query is not empty (Contains("") would match every row).
            if (searchText.Length > 0 && searchTextBox.ForeColor != GetGrayColor())
            {
                searchActive = true;
                statusLabel.Visible = true;
                statusLabel.Text = LookupByIndex(15644) + matchCount.ToString();
            }
            else
            {
                statusLabel.Visible = false;
            }

            string fontName = LookupByIndex(50);

            foreach (BetterListViewItem item in listViewEmail.Items)
            {
                // Rows whose Tag was set by an earlier search match keep their checked state
                // across runs; all others start unchecked.
                if (item.Tag == null)
                    item.Checked = false;

                // Every row is reset to regular black text each pass, so bold and colour reflect
                // only the rules applied below.
                item.Font = new Font(fontName, 10f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
                item.ForeColor = Color.Black;

                // The first column and SubItems[1] are searched; the rules below also read
                // SubItems[2] to [4], so every row needs at least five columns.
                if (searchActive && (item.Text.ToLower().Contains(searchText) || item.SubItems[1].Text.ToLower().Contains(searchText)))
                {
                    item.Checked = true;
                    // Tagging the row keeps it checked on later runs, even after the search box is
                    // cleared.
                    item.Tag = LookupByIndex(41940);
                    matchCount++;
                    statusLabel.Text = LookupByIndex(15644) + matchCount.ToString();
                    item.Font = new Font(fontName, 10f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
                }

                // This rule can uncheck a row, including one just checked by the search. The rules
                // after it can only check rows, so their order matters.
                if (checkBoxCheckedCount.Checked)
                {
                    if (item.SubItems[3].Text.Contains(LookupByIndex(41972)))
                    {
                        item.Checked = true;
                        item.Font = new Font(fontName, 10f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
                        item.ForeColor = Color.Firebrick;
                    }
                    else
                    {
                        item.Checked = false;
                    }
                }

                if (item.SubItems[4].Text == LookupByIndex(22826) && checkBoxBoldMatches.Checked)
                    item.Checked = true;

                if (item.SubItems[4].Text == LookupByIndex(18234) && blackListCheckBox.Checked)
                    item.Checked = true;

                if (item.SubItems[3].Text.Contains(LookupByIndex(42000)) && checkBoxFilterDomain.Checked)
                {
                    item.Checked = true;
                    item.Font = new Font(fontName, 10f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
                }

                if (item.SubItems[3].Text.Contains(LookupByIndex(41984)) && autoStartCheckBox.Checked)
                {
                    item.Checked = true;
                    item.Font = new Font(fontName, 10f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
                }

                if (item.SubItems[3].Text.Contains(LookupByIndex(42010)) && checkBoxAutoScroll.Checked)
                {
                    item.Checked = true;
                    item.Font = new Font(fontName, 10f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
                }

                if (item.SubItems[2].Text.Contains(LookupByIndex(42000)) && checkBoxSearchSubject.Checked)
                {
                    item.Checked = true;
                    item.Font = new Font(fontName, 10f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
                }

                if (item.SubItems[2].Text.Contains(LookupByIndex(42010)) && checkBoxSearchSender.Checked)
                {
                    item.Checked = true;
                    item.Font = new Font(fontName, 10f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
                }
            }

            listViewEmail.EndUpdate();

            // A PrimaryForm that cannot be cast to WordFilter, or any other exception, disables
            // both sender options, exactly as a non-strict form does.
            try
            {
                if (((WordFilter)LauncherHost.PrimaryForm).IsStrict)
                {
                    checkBoxSearchSender.Enabled = true;
                    checkBoxSearchSubject.Enabled = true;
                }
                else
                {
                    checkBoxSearchSender.Enabled = false;
                    checkBoxSearchSubject.Enabled = false;
                }
            }
            catch
            {
                checkBoxSearchSender.Enabled = false;
                checkBoxSearchSubject.Enabled = false;
            }

            StopMoteurRecherche = true;
            UpdateControlStates();
        }

        private void HandleSearchRequest(object sender, EventArgs e)
        {
            // Application.DoEvents lets the crimson flash and status label paint before the
            // blocking search runs on the UI thread.
            searchTextBox.BackColor = Color.Crimson;
            Application.DoEvents();
            statusLabel.Visible = true;
            Thread.Sleep(50);
            RunSearch();
            Application.DoEvents();
            Thread.Sleep(200);
            searchTextBox.BackColor = Color.White;
            statusLabel.Visible = false;
            // The query is cleared afterwards, so the next RunSearch from a timer tick or checkbox
            // sees no active search; matched rows stay checked through their Tag.
            searchTextBox.Clear();
        }

        private void HandleSearchKeyPress(object sender, KeyPressEventArgs e)
        {
        }

        private void HandleSearchKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                HandleSearchRequest(this, new EventArgs());
        }

        private void HandlePlaceholderEvent(object sender, EventArgs e)
        {
        }

        private void ResetSearchText(object sender, EventArgs e)
        {
            // The dim colour marks the placeholder text. It is removed only once, and the
            // forecolor becomes black, so RunSearch then treats typed text as a real query.
            if (searchTextBox.ForeColor == GetGrayColor())
            {
                searchTextBox.ForeColor = Color.Black;
                searchTextBox.Text = string.Empty;
            }
        }

        private void HandleEmptyEvent(object sender, EventArgs e)
        {
        }

        private void OnMatchCaseChanged(object sender, EventArgs e)
        {
            RunSearch();
        }

        private void OnMatchWholeWordChanged(object sender, EventArgs e)
        {
            RunSearch();
        }

        private void OnSearchSubjectChanged(object sender, EventArgs e)
        {
            RunSearch();
        }

        private void OnSearchBodyChanged(object sender, EventArgs e)
        {
            RunSearch();
        }

        private void OnSearchSenderChanged(object sender, EventArgs e)
        {
            RunSearch();
        }

        private void OnSearchDateChanged(object sender, EventArgs e)
        {
            RunSearch();
        }

        private void OnBoldMatchesChanged(object sender, EventArgs e)
        {
            RunSearch();
        }

        private void OnShowAllChanged(object sender, EventArgs e)
        {
            RunSearch();
        }

        private void OnRefreshTimerTick(object sender, EventArgs e)
        {
            RunSearch();
        }

        // importer les listes
        private void OnImportClick(object sender, EventArgs e)
        {
            // A false result from PrepareSearch aborts before the dialog opens. The dialog result
            // is ignored, because the work starts from the FileOk handler instead.
            if (!PrepareSearch()) return;

            importFileDialog.ShowDialog();

        }

        // importation fichier complet
        public void openFileDialogImporter_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            progressTimer.Enabled = true;
        }


        private void UpdateControlStates(object sender, EventArgs e)
        {

            // progressTimer is turned off first; the FileOk handler turned it on, and this keeps
            // one file from loading twice.
            progressTimer.Enabled = false;
            // The menu and the stop button stay disabled while the file loads, so no second import
            // or search can start mid-load.
            menuStrip.Enabled = false;

            StopMoteurRecherche = false;
            buttonStop.Text = ReadIniEntry(LookupByIndex(42024));
            buttonStop.Enabled = false;

            LoadEmailFile(importFileDialog.FileName);

            StopMoteurRecherche = true;
            buttonStop.Enabled = true;
            buttonStop.Text = ReadIniEntry(LookupByIndex(41002));
            menuStrip.Enabled = true;

            // The export, import and save menu items are only ever made visible here, never
            // hidden, and only when the load left at least one row.
            if (listViewEmail.Items.Count > 0)
            {
                exportMenuItem.Visible = true;
                importMenuItem2.Visible = true;
                menuItemSave.Visible = true;
            }
        }
    }
}
