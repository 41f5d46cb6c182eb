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
            InitializeStartup();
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
        internal static void InitializeStartup() =>
            Startup.StartupHelper.Initialize();
        internal static void InitializeExporter(Object exporter) =>
            Startup.StartupHelper.PrepareForm(exporter);
        internal static Object GetResourceString(int id) =>
            Lookup.StringResources.GetString(id);
        /// <summary>
        /// The filter text must follow the FileDialog pipe-delimited format, or setting Filter
        /// throws ArgumentException.
        /// </summary>
        internal static void SetFilter(Object dialog, Object filter)
        {
            //A filter text that is not "description|pattern" leaves the dialog without filter
            try { ((FileDialog)dialog).Filter = (String)(filter); } catch (ArgumentException) { }
        }
        internal static void AddFileOkHandler(Object dialog, Object handler) =>
            ((FileDialog)dialog).FileOk += (System.ComponentModel.CancelEventHandler)(handler);
        internal static DialogResult ShowSaveDialog(Object dialog)
        {
            return ((CommonDialog)dialog).ShowDialog();
        }
        internal static Object GetItems(Object listView)
        {
            return ((ListView)listView).Items;
        }
        internal static Int32 GetItemCount(Object items)
        {
            return ((ListView.ListViewItemCollection)items).Count;
        }
        internal static Object GetColumns(Object listView) => ((ListView)listView).Columns;
        internal static Object GetColumnHeader(Object columns, Int32 index)
        {
            return ((ListView.ColumnHeaderCollection)columns)[index];
        }
        internal static Object GetHeaderText(Object column)
        {
            return ((ColumnHeader)column).Text;
        }
        /// <summary>
        /// Each call replaces every occurrence of oldValue in text with newValue. Because 442 is
        /// stripped before being appended, a cell cannot add a separator of its own in that step.
        /// </summary>
        internal static Object ReplaceText(Object text, Object oldValue, Object newValue) =>
            ((String)text).Replace((string)(oldValue), (string)(newValue));
        internal static Object Concatenate(Object first, Object second) => String.Concat((String)(first), (String)(second));
        internal static Int32 GetColumnCount(Object columns)
        {
            return ((ListView.ColumnHeaderCollection)columns).Count;
        }
        internal static Object GetItemAt(Object items, Int32 index) => ((ListView.ListViewItemCollection)items)[index];
        internal static Object GetSubItems(Object item)
        {
            return ((ListViewItem)item).SubItems;
        }
        internal static Object GetSubItemAt(Object subItems, Int32 index)
        {
            return ((ListViewItem.ListViewSubItemCollection)subItems)[index];
        }
        internal static Object GetSubItemText(Object subItem) => ((ListViewItem.ListViewSubItem)subItem).Text;
        internal static Int32 GetSubItemCount(Object subItems)
        {
            return ((ListViewItem.ListViewSubItemCollection)subItems).Count;
        }
        internal static Object GetCheckedItems(Object listView) => ((ListView)listView).CheckedItems;
        internal static Object GetCheckedItemAt(Object items, Int32 index)
        {
            return ((ListView.CheckedListViewItemCollection)items)[index];
        }
        internal static Int32 GetCheckedItemCount(Object items) => ((ListView.CheckedListViewItemCollection)items).Count;
        internal static Object GetFileName(Object dialog) =>
            ((System.Windows.Forms.FileDialog)(dialog)).FileName;
        internal static Object GetDefaultEncoding()
        {
            return Encoding.Default;
        }
        /// <summary>
        /// WriteAllLines creates or overwrites the file, writing each array entry followed by a
        /// line break.
        /// </summary>
        internal static void WriteLines(Object path, Object lines, Object encoding)
        {
            File.WriteAllLines((String)(path), (String[])(lines), (System.Text.Encoding)(encoding));
        }
        internal static Object GetLocalizedText(Object key) => AppResources.LauncherHost.ReadIniEntry(key);
        /// <summary>
        /// MessageBoxIcon.Asterisk shows the information icon.
        /// </summary>
        internal static DialogResult ShowMessage(Object text, Object caption, MessageBoxButtons buttons, MessageBoxIcon icon) =>
            MessageBox.Show((String)(text), (String)(caption), buttons, icon);
    }
}
