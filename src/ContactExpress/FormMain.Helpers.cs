/*
 * The main window's one-call helpers that its other parts use (each casts its object argument and
 * makes one framework call), the counters, the control states, the row adder the search run calls,
 * and the stop and start handlers.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using AppResources;
using ComponentOwl.BetterListView;
using Org.Mentalis.Files;
using Timer = System.Windows.Forms.Timer;

namespace ContactExpress
{
    public partial class FormMain : Form
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StartAppTasks()
        {
            Startup.StartupHelper.Initialize();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string LookupByIndex(int id)
        {
            return (string)Lookup.StringResources.GetString(id);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string ReadIniEntry(object key)
        {
            return (string)LauncherHost.ReadIniEntry(key);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadIniValue(object section, object key)
        {
            return LauncherHost.ReadIniValue(section, key);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetStatusText()
        {
            return LauncherHost.GetStatusText();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetControlName(object control)
        {
            return ((Control)control).Name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DialogResult ShowMessage(object text, object caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show((string)text, (string)caption, buttons, icon);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object JoinThreeStrings(object first, object second, object third)
        {
            return string.Concat(first, second, third);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object JoinFourStrings(object first, object second, object third, object fourth)
        {
            return string.Concat(first, second, third, fourth);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DialogResult RunModalDialog(object form)
        {
            return ((Form)form).ShowDialog();
        }

        /// <summary>Shows a window that the main window opens for itself and frees it once closed.</summary>
        internal static void RunModalDialogOnce(Form form)
        {
            using (form)
                form.ShowDialog();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseFormInstance(object form)
        {
            ((Form)form).Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCancelFlag(object e, bool value)
        {
            ((CancelEventArgs)e).Cancel = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void PumpMessages()
        {
            Application.DoEvents();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AreStringsEqual(object first, object second)
        {
            return (string)first == (string)second;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AreStringsDifferent(object first, object second)
        {
            return (string)first != (string)second;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringContains(object text, object value)
        {
            return ((string)text).Contains((string)value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToUpperText(object text)
        {
            return ((string)text).ToUpper();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToLowerText(object text)
        {
            return ((string)text).ToLower();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object TrimText(object text)
        {
            return ((string)text).Trim();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetTextLength(object text)
        {
            return ((string)text).Length;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetControlTop(object control)
        {
            return ((Control)control).Top;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetControlLeft(object control)
        {
            return ((Control)control).Left;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetControlHeight(object control)
        {
            return ((Control)control).Height;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetControlWidth(object control)
        {
            return ((Control)control).Width;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlTop(object control, int value)
        {
            ((Control)control).Top = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlHeight(object control, int value)
        {
            ((Control)control).Height = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlVisible(object control, bool value)
        {
            ((Control)control).Visible = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlEnabled(object control, bool value)
        {
            ((Control)control).Enabled = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlText(object control, object text)
        {
            ((Control)control).Text = (string)text;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetControlText(object control)
        {
            return ((Control)control).Text;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void HideControl(object control)
        {
            ((Control)control).Hide();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SelectControl(object control)
        {
            ((Control)control).Select();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool FocusControl(object control)
        {
            return ((Control)control).Focus();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFormWindowState(object form, FormWindowState state)
        {
            ((Form)form).WindowState = state;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FormWindowState GetFormWindowState(object form)
        {
            return ((Form)form).WindowState;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetToolStripItemText(object item, object text)
        {
            ((ToolStripItem)item).Text = (string)text;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetToolStripItemVisible(object item, bool value)
        {
            ((ToolStripItem)item).Visible = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetColumnHeaderWidth(object column, int width)
        {
            ((BetterListViewColumnHeader)column).Width = width;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetColumnHeaderWidth(object column)
        {
            return ((BetterListViewColumnHeader)column).Width;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetColumnHeaderAllowResize(object column, bool value)
        {
            ((BetterListViewColumnHeader)column).AllowResize = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetColumnHeaderText(object column, object text)
        {
            ((BetterListViewColumnHeader)column).Text = (string)text;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTimerEnabled(object timer, bool value)
        {
            ((Timer)timer).Enabled = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTimerInterval(object timer, int interval)
        {
            ((Timer)timer).Interval = interval;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddTimerTickHandler(object timer, object handler)
        {
            ((Timer)timer).Tick += (EventHandler)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LoadRichTextFile(object textBox, object path, RichTextBoxStreamType type)
        {
            ((RichTextBox)textBox).LoadFile((string)path, type);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StartListViewUpdate(object list)
        {
            ((BetterListView)list).BeginUpdate();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void EndListUpdate(object list)
        {
            ((BetterListView)list).EndUpdate();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetListViewItems(object list)
        {
            return ((BetterListView)list).Items;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetListViewItemCount(object items)
        {
            return ((BetterListViewItemCollection)items).Count;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFileName(object dialog)
        {
            return ((FileDialog)dialog).FileName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetArrangedElements(object collection)
        {
            return ((Control.ControlCollection)collection).GetEnumerator();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AdvanceEnumerator(object enumerator)
        {
            return ((IEnumerator)enumerator).MoveNext();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetEnumeratorValue(object enumerator)
        {
            return ((IEnumerator)enumerator).Current;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeObject(object value)
        {
            ((IDisposable)value).Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DialogResult ShowCommonDialog(object dialog)
        {
            return ((CommonDialog)dialog).ShowDialog();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSelectedFolderPath(object dialog)
        {
            return ((FolderBrowserDialog)dialog).SelectedPath;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSubdirectories(object path)
        {
            return Directory.GetDirectories((string)path);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFilesInDirectory(object path, object pattern, SearchOption option)
        {
            return Directory.GetFiles((string)path, (string)pattern, option);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long GetFileLength(object file)
        {
            return ((FileInfo)file).Length;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFileExtension(object file)
        {
            return ((FileInfo)file).Extension;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadFileText(object path)
        {
            return File.ReadAllText((string)path);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetItemChecked(object item, bool value)
        {
            ((BetterListViewItem)item).Checked = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDialogFilter(object dialog, object filter)
        {
            // A filter text that is not "description|pattern" leaves the dialog without filter
            try { ((FileDialog)dialog).Filter = (string)filter; } catch (ArgumentException) { }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDialogFileName(object dialog, object name)
        {
            ((FileDialog)dialog).FileName = (string)name;
        }

        private void ApplyVisualStyles()
        {
            Startup.StartupHelper.PrepareForm(this);
        }

        /// <summary>
        /// Shows the number of rows of the list on its counter label.
        /// </summary>
        public void Affiche_Compteur_Email(string count)
        {
            labelListViewEmail.Text = count;
        }

        /// <summary>
        /// Adds a row found by the search run, unless a row with the same address (its Name) is
        /// already listed, and refreshes the counter.
        /// </summary>
        internal void AjoutItem(BetterListViewItem item, bool Analyse)
        {
            if (listViewEmail.Items.ContainsKey(item.Name))
                return;
            listViewEmail.Items.Add(item);
            Affiche_Compteur_Email(listViewEmail.Items.Count.ToString());
        }

        /// <summary>
        /// Counts the rows rated high (status string 22826) and medium (status string 18234), the
        /// two ratings RunSearch selects by, and shows both counts and the row count.
        /// </summary>
        private void UpdateCounters()
        {
            Info_Performance_Haute = 0;
            Info_Performance_Moyenne = 0;
            foreach (BetterListViewItem item in listViewEmail.Items)
            {
                if (item.SubItems[4].Text == LookupByIndex(22826))
                    Info_Performance_Haute++;
                else if (item.SubItems[4].Text == LookupByIndex(18234))
                    Info_Performance_Moyenne++;
            }
            label_Infos_Performance_Haute.Text = Pertinence_Haute + Info_Performance_Haute;
            label_Infos_Performance_Moyenne.Text = Pertinence_Moyenne + Info_Performance_Moyenne;
            Affiche_Compteur_Email(listViewEmail.Items.Count.ToString());
        }

        /// <summary>
        /// The list's buttons work only on rows and only while no web search runs.
        /// </summary>
        private void UpdateControlStates()
        {
            // The start button is off only while a web search runs (RunSearch, buttonStop_Click).
            bool enabled = startButton.Enabled && listViewEmail.Items.Count > 0;
            buttonPause.Enabled = enabled;
            buttonBrowse.Enabled = enabled;
            buttonOptions.Enabled = enabled;
            clearMenuItem.Enabled = enabled;
        }

        /// <summary>
        /// Stops the running search: its timers stop and it takes no more addresses.
        /// </summary>
        internal void buttonStop_Click(object sender, EventArgs e)
        {
            if (searchEngine != null)
                searchEngine.StopRun(true);
            StopMoteurRecherche = true;
            SetControlEnabled(startButton, true);
            UpdateCounters();
            UpdateControlStates();
        }

        /// <summary>
        /// Starts a web search: the search set-up opens, and once it is saved a run starts with its
        /// keywords, the category's domain ending and its geographic words.
        /// </summary>
        private void RunSearch(object sender, EventArgs e)
        {
            RunModalDialogOnce(new FormConfiguration());
            Configuration.WordFilter filter = (Configuration.WordFilter)LauncherHost.PrimaryForm;
            if (!filter.IsInitialized)
                return;
            searchEngine = new ContactExtraction.AnalysisRequest(filter.Keywords, filter.Source, filter.Places, false, false);
            StopMoteurRecherche = false;
            SetControlEnabled(startButton, false);
            UpdateControlStates();
        }

        /// <summary>
        /// Asks for the language again (with the stored "do not ask" state) and re-captions the
        /// window in it.
        /// </summary>
        private void OnLanguageMenuClick(object sender, EventArgs e)
        {
            IniReader options = new IniReader(Application.StartupPath + @"\Portable_Data\options.ini");
            RunModalDialogOnce(new FormLanguage(options.ReadString("Languages", "DoNotAskLanguage", string.Empty) == "Yes"));
            ApplyLocalizedText();
        }

        // Whether an import may start now: nothing in the code vetoes one.
        private bool PrepareSearch()
        {
            return true;
        }

        // Open is reserved to the full version: the demo shows the About box, as the other
        // licensed-only jobs do.
        private void InitializeApplication()
        {
            LauncherHost.ShowAboutBox();
        }

        // Nothing in the program shows what the demo's clean-up on closing or the licensed
        // start-up's housekeeping did, so these three do nothing.
        private void ClearStoredState()
        {
        }

        private void RefreshStoredData()
        {
        }

        private void PersistStoredData()
        {
        }
    }
}
