/*
 * Builds a delimited text export of a ListView's rows once the user confirms a file in a save
 * dialog. The constructor configures the dialog, hooks the FileOk handler and shows the dialog
 * modally, so the whole export runs inside that call. OnFileOk assembles one header line and one
 * line per exported row, removing four resource-defined strings from every cell and appending a
 * separator after each. The small static helpers wrap single framework calls behind Object-typed
 * parameters, casting back to the concrete types.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
namespace ListViewExport
{
    partial class ListViewExporter
    {
        private Object saveDialog;
        private Object listView;
        private bool checkedOnly;
        /// <summary>
        /// The fields are assigned before the dialog is shown because OnFileOk reads them while
        /// ShowSaveDialog is still blocking.
        /// </summary>
        public ListViewExporter(ListView listView, bool checkedOnly)
        {
            ReportExportStarted();
            saveDialog = new SaveFileDialog();
            InitializeExporter(this);
            this.listView = listView;
            this.checkedOnly = checkedOnly;
            SetFilter(saveDialog, GetResourceString(378));
            // The handler must be attached before ShowSaveDialog, or confirming the dialog would
            // write nothing.
            AddFileOkHandler(saveDialog, new System.ComponentModel.CancelEventHandler(OnFileOk));
            ShowSaveDialog(saveDialog);
        }
        private void OnFileOk(Object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The array is sized from the exported rows (all items, or the checked ones) plus one
            // header slot.
            String[] lines = new String[(checkedOnly ? GetCheckedItemCount(GetCheckedItems(listView)) : GetItemCount(GetItems(listView))) + 1];
            String line = string.Empty;
            for (int column = 0; column != GetColumnCount(GetColumns(listView)); column++)
            {
                // Resource strings 436, 442, 448 and 454 are removed in that order, then 442 is
                // appended as the separator. Columns "Name" and "Tel" give "Name" + sep + "Tel" +
                // sep, so every line ends with a trailing separator.
                String header = (String)Concatenate(ReplaceText(ReplaceText(ReplaceText(ReplaceText(GetHeaderText(GetColumnHeader(GetColumns(listView), column)), GetResourceString(436), string.Empty), GetResourceString(442), string.Empty), GetResourceString(448), string.Empty), GetResourceString(454), string.Empty), GetResourceString(442));
                line = (String)Concatenate(line, header);
            }
            lines[0] = line;
            if (!checkedOnly)
            {
                // Row index r goes to lines[r + 1] because slot 0 holds the header.
                for (int row = 0; row != GetItemCount(GetItems(listView)); row++)
                {
                    line = string.Empty;
                    // The cell count comes from each item's own SubItems, so rows with fewer
                    // subitems than columns produce shorter lines.
                    for (int cell = 0; cell != GetSubItemCount(GetSubItems(GetItemAt(GetItems(listView), row))); cell++)
                    {
                        String text = (String)Concatenate(ReplaceText(ReplaceText(ReplaceText(ReplaceText(GetSubItemText(GetSubItemAt(GetSubItems(GetItemAt(GetItems(listView), row)), cell)), GetResourceString(436), string.Empty), GetResourceString(442), string.Empty), GetResourceString(448), string.Empty), GetResourceString(454), string.Empty), GetResourceString(442));
                        line = (String)Concatenate(line, text);
                    }
                    lines[row + 1] = line;
                }
            }
            else
            {
                // The checked branch indexes CheckedItems rather than Items, so an unchecked row
                // between two checked ones leaves no gap in the output.
                for (int row = 0; row != GetCheckedItemCount(GetCheckedItems(listView)); row++)
                {
                    line = string.Empty;
                    for (int cell = 0; cell != GetSubItemCount(GetSubItems(GetCheckedItemAt(GetCheckedItems(listView), row))); cell++)
                    {
                        String text = (String)Concatenate(ReplaceText(ReplaceText(ReplaceText(ReplaceText(GetSubItemText(GetSubItemAt(GetSubItems(GetCheckedItemAt(GetCheckedItems(listView), row)), cell)), GetResourceString(436), string.Empty), GetResourceString(442), string.Empty), GetResourceString(448), string.Empty), GetResourceString(454), string.Empty), GetResourceString(442));
                        line = (String)Concatenate(line, text);
                    }
                    lines[row + 1] = line;
                }
            }
            // On the .NET Framework, Encoding.Default is the system's ANSI code page.
            WriteLines(GetFileName(saveDialog), lines, GetDefaultEncoding());
            // The confirmation is shown only after WriteAllLines returns; if the write throws, the
            // message is never reached.
            ShowMessage(GetLocalizedText(GetResourceString(460)), AppResources.LauncherHost.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        /// <summary>
        /// Called first in the constructor, before the dialog is created.
        /// </summary>
        internal static void ReportExportStarted() =>
            Startup.StartupHelper.Initialize();
        internal static void InitializeExporter(Object e) =>
            Startup.StartupHelper.PrepareForm(e);
        internal static Object GetResourceString(int e) =>
            Lookup.StringResources.GetString(e);
        /// <summary>
        /// The filter text must follow the FileDialog pipe-delimited format, or setting Filter
        /// throws ArgumentException.
        /// </summary>
        internal static void SetFilter(Object e, Object o)
        {
            //A filter text that is not "description|pattern" leaves the dialog without filter
            try { ((FileDialog)e).Filter = (String)(o); } catch (ArgumentException) { }
        }
        internal static void AddFileOkHandler(Object e, Object o) =>
            ((FileDialog)e).FileOk += (System.ComponentModel.CancelEventHandler)(o);
        internal static DialogResult ShowSaveDialog(Object e)
        {
            return ((CommonDialog)e).ShowDialog();
        }
        internal static Object GetItems(Object e)
        {
            return ((ListView)e).Items;
        }
        internal static Int32 GetItemCount(Object e)
        {
            return ((ListView.ListViewItemCollection)e).Count;
        }
        internal static Object GetColumns(Object e) => ((ListView)e).Columns;
        internal static Object GetColumnHeader(Object e, Int32 o)
        {
            return ((ListView.ColumnHeaderCollection)e)[(int)o];
        }
        internal static Object GetHeaderText(Object e)
        {
            return ((ColumnHeader)e).Text;
        }
        /// <summary>
        /// Each call replaces every occurrence of o in e with y. Because 442 is stripped before
        /// being appended, a cell cannot add a separator of its own in that step.
        /// </summary>
        internal static Object ReplaceText(Object e, Object o, Object y) =>
            ((String)e).Replace((string)(o), (string)(y));
        internal static Object Concatenate(Object e, Object o) => String.Concat((String)(e), (String)(o));
        internal static Int32 GetColumnCount(Object e)
        {
            return ((ListView.ColumnHeaderCollection)e).Count;
        }
        internal static Object GetItemAt(Object e, Int32 o) => ((ListView.ListViewItemCollection)e)[(int)o];
        internal static Object GetSubItems(Object e)
        {
            return ((ListViewItem)e).SubItems;
        }
        internal static Object GetSubItemAt(Object e, Int32 o)
        {
            return ((ListViewItem.ListViewSubItemCollection)e)[(int)o];
        }
        internal static Object GetSubItemText(Object e) => ((ListViewItem.ListViewSubItem)e).Text;
        internal static Int32 GetSubItemCount(Object e)
        {
            return ((ListViewItem.ListViewSubItemCollection)e).Count;
        }
        internal static Object GetCheckedItems(Object e) => ((ListView)e).CheckedItems;
        internal static Object GetCheckedItemAt(Object e, Int32 o)
        {
            return ((ListView.CheckedListViewItemCollection)e)[(int)o];
        }
        internal static Int32 GetCheckedItemCount(Object e) => ((ListView.CheckedListViewItemCollection)e).Count;
        internal static Object GetFileName(Object e) =>
            ((System.Windows.Forms.FileDialog)(e)).FileName;
        internal static Object GetDefaultEncoding()
        {
            return Encoding.Default;
        }
        /// <summary>
        /// WriteAllLines creates or overwrites the file, writing each array entry followed by a
        /// line break.
        /// </summary>
        internal static void WriteLines(Object e, Object o, Object y)
        {
            File.WriteAllLines((String)(e), (String[])(o), (System.Text.Encoding)(y));
        }
        internal static Object GetLocalizedText(Object e) => AppResources.LauncherHost.ReadIniEntry(e);
        /// <summary>
        /// MessageBoxIcon.Asterisk shows the information icon.
        /// </summary>
        internal static DialogResult ShowMessage(Object e, Object o, MessageBoxButtons y, MessageBoxIcon z) =>
            MessageBox.Show((String)(e), (String)(o), (MessageBoxButtons)(y), (MessageBoxIcon)(z));
    }
}
