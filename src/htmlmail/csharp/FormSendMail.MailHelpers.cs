/*
 * Static helpers for the send-mail form. Each takes untyped object arguments, casts them to one
 * concrete type (string, SmtpMail, SmtpServer, SmtpClient, a WinForms control or dialog,
 * IniReader, an mshtml document) and makes exactly one call or property access. None of them keeps
 * state of its own, so any required call order comes from the objects passed in, such as choosing
 * an INI section before reading keys or pairing BeginUpdate with EndUpdate. A runtime type that
 * does not match fails the cast with InvalidCastException. A null target passes the cast but
 * throws NullReferenceException on the member access.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Text;
using EASendMail;
using Org.Mentalis.Files;

namespace htmlmail.csharp
{
	public partial class FormSendMail : System.Windows.Forms.Form
	{
		/// <summary>
		/// Replaces every occurrence, ordinal: ReplaceText("Dear {name}, {name}", "{name}", "Ann")
		/// gives "Dear Ann, Ann". An empty oldValue throws ArgumentException, and a null newValue
		/// removes the matches.
		/// </summary>
		internal static object ReplaceText(object text, object oldValue, object newValue) {
			return ((string)text).Replace((string)oldValue, (string)newValue);
		}
		
		internal static object GetMailSubject(object mail) {
			return ((SmtpMail)mail).Subject;
		}
		
		internal static object GetMailCharset(object mail) {
			return ((SmtpMail)mail).Charset;
		}
		
		/// <summary>
		/// index must lie in 0..length: for "abc", index 3 appends and index 4 throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		internal static object InsertText(object text, int index, object value) {
			return ((string)text).Insert(index, (string)value);
		}
		
		/// <summary>
		/// Ordinal and case-sensitive. An empty value always returns true, and a null value throws
		/// ArgumentNullException.
		/// </summary>
		internal static bool ContainsText(object text, object value) {
			return ((string)text).Contains((string)value);
		}
		
		internal static object TrimText(object text) {
			return ((string)text).Trim();
		}
		
		internal static void ImportMailHtml(object mail, object html, object basePath, ImportHtmlBodyOptions options) {
			((SmtpMail)mail).ImportHtml((string)html, (string)basePath, options);
		}
		
		internal static object AddMailAttachment(object mail, object fileName) {
			return ((SmtpMail)mail).AddAttachment((string)fileName);
		}
		
		/// <summary>
		/// Convert.ToInt32 rounds to nearest with ties to even, so 2.5 gives 2 and 3.5 gives 4.
		/// Values outside the Int32 range throw OverflowException.
		/// </summary>
		internal static int ConvertToInt32(decimal value) {
			return Convert.ToInt32(value);
		}
		
		internal static void SetServerPort(object server, int port) {
			((SmtpServer)server).Port = port;
		}
		
		internal static void SetServerHost(object server, object host) {
			((SmtpServer)server).Server = (string)host;
		}
		
		internal static object GetServerHost(object server) {
			return ((SmtpServer)server).Server;
		}
		
		internal static void SetServerUser(object server, object user) {
			((SmtpServer)server).User = (string)user;
		}
		
		internal static void SetServerPassword(object server, object password) {
			((SmtpServer)server).Password = (string)password;
		}
		
		internal static void SetServerConnectType(object server, SmtpConnectType connectType) {
			((SmtpServer)server).ConnectType = connectType;
		}
		
		/// <summary>
		/// Null elements count as empty, so {"a", null, "b"} gives "ab". A null array throws
		/// ArgumentNullException.
		/// </summary>
		internal static object ConcatStrings(object values) {
			return string.Concat((string[])values);
		}
		
		internal static object GetServerHeloDomain(object server) {
			return ((SmtpServer)server).HeloDomain;
		}
		
		internal static object GetMailHeaders(object mail) {
			return ((SmtpMail)mail).Headers;
		}
		
		internal static void InsertListItem(object list, int index, object value) {
			((ArrayList)list).Insert(index, value);
		}
		
		/// <summary>
		/// Every call adds another subscription, so registering the same handler twice runs it
		/// twice per event. The handler must be exactly this delegate type or the cast fails.
		/// </summary>
		internal static void AddIdleHandler(object client, object handler) {
			((SmtpClient)client).OnIdle += (SmtpClient.OnIdleEventHandler)handler;
		}
		
		internal static void AddAuthorizedHandler(object client, object handler) {
			((SmtpClient)client).OnAuthorized += (SmtpClient.OnAuthorizedEventHandler)handler;
		}
		
		internal static void AddConnectedHandler(object client, object handler) {
			((SmtpClient)client).OnConnected += (SmtpClient.OnConnectedEventHandler)handler;
		}
		
		internal static void AddSecuringHandler(object client, object handler) {
			((SmtpClient)client).OnSecuring += (SmtpClient.OnSecuringEventHandler)handler;
		}
		
		internal static void AddSendingDataStreamHandler(object client, object handler) {
			((SmtpClient)client).OnSendingDataStream += (SmtpClient.OnSendingDataStreamEventHandler)handler;
		}
		
		/// <summary>
		/// Passes key unchanged to AppResources.LauncherHost.ReadIniEntry and returns its result as
		/// is.
		/// </summary>
		internal static object ReadIniEntry(object key) {
			return AppResources.LauncherHost.ReadIniEntry(key);
		}
		
		internal static object GetListViewItems(object listView) {
			return ((ListView)listView).Items;
		}
		
		/// <summary>
		/// Matches the item Name key without regard to case. It returns -1 when no item has the
		/// key, so check the result before passing it to GetListViewItemAt.
		/// </summary>
		internal static int FindListViewItemIndexByKey(object items, object key) {
			return ((ListView.ListViewItemCollection)items).IndexOfKey((string)key);
		}
		
		/// <summary>
		/// Any index outside 0..Count-1 throws ArgumentOutOfRangeException, including -1 from a
		/// failed key lookup.
		/// </summary>
		internal static object GetListViewItemAt(object items, int index) {
			return ((ListView.ListViewItemCollection)items)[index];
		}
		
		internal static object GetItemSubItems(object item) {
			return ((ListViewItem)item).SubItems;
		}
		
		/// <summary>
		/// Sub-item 0 holds the item's own text, and added columns start at 1.
		/// </summary>
		internal static object GetSubItemAt(object subItems, int index) {
			return ((ListViewItem.ListViewSubItemCollection)subItems)[index];
		}
		
		internal static void SetSubItemText(object subItem, object text) {
			((ListViewItem.ListViewSubItem)subItem).Text = (string)text;
		}
		
		internal static bool ContainsString(object collection, object value) {
			return ((System.Collections.Specialized.StringCollection)collection).Contains((string)value);
		}
		
		/// <summary>
		/// Runs statement through OleDbStore.ExecuteStatement and returns the integer that call
		/// gives back.
		/// </summary>
		internal static int ExecuteStoreStatement(object store, object statement) {
			return ((Collections.OleDbStore)store).ExecuteStatement((string)statement);
		}
		
		/// <summary>
		/// Placeholders index into args: "{0} of {1}" with {3, 10} gives "3 of 10". A placeholder
		/// past the end of the array throws FormatException.
		/// </summary>
		internal static object FormatText(object format, object args) {
			return string.Format((string)format, (object[])args);
		}
		
		/// <summary>
		/// Null arguments count as empty strings, and non-string values are converted with
		/// ToString.
		/// </summary>
		internal static object ConcatObjects(object first, object second) {
			return string.Concat(first, second);
		}
		
		internal static void WriteConsoleText(object text) {
			Console.Write((string)text);
		}
		
		internal static char GetCharAt(object text, int index) {
			return ((string)text)[index];
		}
		
		/// <summary>
		/// Returns false when the control cannot take focus, for example while it is hidden or
		/// disabled.
		/// </summary>
		internal static bool FocusControl(object control) {
			return ((Control)control).Focus();
		}
		
		/// <summary>
		/// Reset restores the dialog defaults, so it must run before the Set helpers below or it
		/// would undo them.
		/// </summary>
		internal static void ResetDialog(object dialog) {
			((CommonDialog)dialog).Reset();
		}
		
		internal static void SetMultiselect(object dialog, bool value) {
			((OpenFileDialog)dialog).Multiselect = value;
		}
		
		internal static void SetCheckFileExists(object dialog, bool value) {
			((FileDialog)dialog).CheckFileExists = value;
		}
		
		internal static void SetCheckPathExists(object dialog, bool value) {
			((FileDialog)dialog).CheckPathExists = value;
		}
		
		/// <summary>
		/// Blocks until the user closes the dialog. Only DialogResult.OK means a choice was made.
		/// </summary>
		internal static DialogResult ShowDialogResult(object dialog) {
			return ((CommonDialog)dialog).ShowDialog();
		}
		
		/// <summary>
		/// Holds full paths. There is one entry unless Multiselect is on.
		/// </summary>
		internal static object GetSelectedFileNames(object dialog) {
			return ((FileDialog)dialog).FileNames;
		}
		
		internal static int AddListItem(object list, object value) {
			return ((ArrayList)list).Add(value);
		}
		
		/// <summary>
		/// Culture-sensitive and returns -1 when the value is absent. For "C:\docs\a.pdf" and "\",
		/// it gives 7, and GetSubstring(text, 8) then gives "a.pdf". A -1 result plus one yields 0,
		/// which returns the whole string.
		/// </summary>
		internal static int FindLastIndexOf(object text, object value) {
			return ((string)text).LastIndexOf((string)value);
		}
		
		/// <summary>
		/// A startIndex equal to the length returns an empty string, and a larger one throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		internal static object GetSubstring(object text, int startIndex) {
			return ((string)text).Substring(startIndex);
		}
		
		internal static object GetControlName(object control) {
			return ((Control)control).Name;
		}
		
		/// <summary>
		/// Forwards both arguments unchanged to AppResources.LauncherHost.ReadIniValue.
		/// </summary>
		internal static object ReadIniValue(object section, object key) {
			return AppResources.LauncherHost.ReadIniValue(section, key);
		}
		
		/// <summary>
		/// Passes the string to OleDbStore.Connect. DisconnectStore calls Disconnect on the same
		/// store.
		/// </summary>
		internal static void ConnectStore(object store, object connection) {
			((Collections.OleDbStore)store).Connect((string)connection);
		}
		
		internal static object GetBrowserDocument(object browser) {
			return ((AxSHDocVw.AxWebBrowser)browser).Document;
		}
		
		/// <summary>
		/// MSHTML accepts "On", "Off" or "Inherit", and "On" makes the loaded page editable in
		/// place.
		/// </summary>
		internal static void SetDocumentDesignMode(object document, object mode) {
			((mshtml.IHTMLDocument2)document).designMode = (string)mode;
		}
		
		internal static void SetElementInnerHtml(object element, object html) {
			((mshtml.IHTMLElement)element).innerHTML = (string)html;
		}
		
		/// <summary>
		/// Runs a named editing command on the current selection. With showUI false the browser
		/// opens no dialog of its own, and the result reports whether the command succeeded.
		/// </summary>
		internal static bool ExecuteDocumentCommand(object document, object command, bool showUI, object value) {
			return ((mshtml.IHTMLDocument2)document).execCommand((string)command, showUI, value);
		}
		
		internal static Color GetDialogColor(object dialog) {
			return ((ColorDialog)dialog).Color;
		}
		
		/// <summary>
		/// Takes exactly three arguments, so only placeholders {0} to {2} are valid.
		/// </summary>
		internal static object FormatTextArgs(object format, object arg0, object arg1, object arg2) {
			return string.Format((string)format, arg0, arg1, arg2);
		}
		
		internal static void SelectControl(object control) {
			((Control)control).Select();
		}
		
		/// <summary>
		/// Modal: blocks until the form closes and then returns its DialogResult.
		/// </summary>
		internal static DialogResult ShowFormDialog(object form) {
			return ((Form)form).ShowDialog();
		}
		
		internal static void DisconnectStore(object store) {
			((Collections.OleDbStore)store).Disconnect();
		}
		
		internal static void CloseForm(object form) {
			((Form)form).Close();
		}
		
		internal static void SetControlLeft(object control, int left) {
			((Control)control).Left = left;
		}
		
		internal static int GetControlWidth(object control) {
			return ((Control)control).Width;
		}
		
		internal static void SetControlWidth(object control, int width) {
			((Control)control).Width = width;
		}
		
		internal static object GetPrimaryScreen() {
			return Screen.PrimaryScreen;
		}
		
		/// <summary>
		/// Bounds covers the whole screen, taskbar included.
		/// </summary>
		internal static Rectangle GetScreenBounds(object screen) {
			return ((Screen)screen).Bounds;
		}
		
		internal static void SetFormWindowState(object form, FormWindowState state) {
			((Form)form).WindowState = state;
		}
		
		internal static void RefreshControl(object control) {
			((Control)control).Refresh();
		}
		
		/// <summary>
		/// Uses the current culture's casing rules.
		/// </summary>
		internal static object ToUpperText(object text) {
			return ((string)text).ToUpper();
		}
		
		/// <summary>
		/// Compares string values ordinally. Two nulls are equal, but null and "" are not.
		/// </summary>
		internal static bool AreStringsEqual(object first, object second) {
			return (string)first==(string)second;
		}
		
		internal static object GetStartupPath() {
			return Application.StartupPath;
		}
		
		/// <summary>
		/// The reads below take only a key, so the section set here applies to every later read on
		/// this reader until it is changed.
		/// </summary>
		internal static void SetIniSection(object reader, object section) {
			((IniReader)reader).Section = (string)section;
		}
		
		internal static object ReadIniString(object reader, object key) {
			return ((IniReader)reader).ReadString((string)key);
		}
		
		internal static bool ReadIniBoolean(object reader, object key) {
			return ((IniReader)reader).ReadBoolean((string)key);
		}
		
		internal static void SetCheckBoxChecked(object checkBox, bool value) {
			((CheckBox)checkBox).Checked = value;
		}
		
		internal static int ReadIniInteger(object reader, object key) {
			return ((IniReader)reader).ReadInteger((string)key);
		}
		
		/// <summary>
		/// Parses with the current culture, so whether "1,5" or "1.5" is valid depends on regional
		/// settings. Null gives 0, and bad text throws FormatException.
		/// </summary>
		internal static decimal ConvertToDecimal(object value) {
			return Convert.ToDecimal((string)value);
		}
		
		/// <summary>
		/// Suppresses repainting until the matching EndListViewUpdate. Every begin needs an end, or
		/// the list stops redrawing.
		/// </summary>
		internal static void BeginListViewUpdate(object listView) {
			((ListView)listView).BeginUpdate();
		}
		
		internal static object GetListBoxItems(object listBox) {
			return ((ListBox)listBox).Items;
		}
		
		/// <summary>
		/// Under the IEnumerator contract, MoveEnumeratorNext must return true before
		/// GetEnumeratorCurrent is read. Changing the ListBox items during the walk invalidates the
		/// enumerator.
		/// </summary>
		internal static object GetItemsEnumerator(object items) {
			return ((ListBox.ObjectCollection)items).GetEnumerator();
		}
		
		internal static object GetEnumeratorCurrent(object enumerator) {
			return ((IEnumerator)enumerator).Current;
		}
		
		/// <summary>
		/// Splits on any of the given characters and keeps empty entries: "a;;b" on ';' gives "a",
		/// "", "b".
		/// </summary>
		internal static object SplitText(object text, object separators) {
			return ((string)text).Split((char[])separators);
		}
		
		/// <summary>
		/// key becomes the item Name, which FindListViewItemIndexByKey later searches for.
		/// </summary>
		internal static object AddListViewItem(object items, object key, object text, object imageKey) {
			return ((ListView.ListViewItemCollection)items).Add((string)key, (string)text, (string)imageKey);
		}
		
		internal static void SetListViewItemChecked(object item, bool value) {
			((ListViewItem)item).Checked = value;
		}
		
		internal static int GetListViewItemCount(object items) {
			return ((ListView.ListViewItemCollection)items).Count;
		}
		
		/// <summary>
		/// An unknown name does not throw. It yields a color that is not a known color and has all
		/// components zero.
		/// </summary>
		internal static Color GetColorFromName(object name) {
			return Color.FromName((string)name);
		}
		
		internal static void SetListViewItemBackColor(object item, Color color) {
			((ListViewItem)item).BackColor = color;
		}
		
		internal static bool MoveEnumeratorNext(object enumerator) {
			return ((IEnumerator)enumerator).MoveNext();
		}
		
		internal static void EndListViewUpdate(object listView) {
			((ListView)listView).EndUpdate();
		}
		
		internal static object ConcatThreeObjects(object first, object second, object third) {
			return string.Concat(first, second, third);
		}
		
		/// <summary>
		/// Calls ShowAboutBox on AppResources.LauncherHost.
		/// </summary>
		internal static void ShowAboutBox() {
			AppResources.LauncherHost.ShowAboutBox();
		}
		
		internal static DialogResult ShowMessageBox(object text, object caption, MessageBoxButtons buttons, MessageBoxIcon icon) {
			return MessageBox.Show((string)text, (string)caption, buttons, icon);
		}
		
		internal static int FindTextIndex(object text, object value) {
			return ((string)text).IndexOf((string)value);
		}
		
		/// <summary>
		/// Null gives 0. Text outside -32768..32767, such as "40000", throws OverflowException.
		/// </summary>
		internal static short ConvertToInt16(object value) {
			return Convert.ToInt16((string)value);
		}
		
		internal static bool IsListViewItemChecked(object item) {
			return ((ListViewItem)item).Checked;
		}
		
		/// <summary>
		/// A background thread does not keep the process running once the last foreground thread
		/// ends.
		/// </summary>
		internal static void SetThreadIsBackground(object thread, bool value) {
			((System.Threading.Thread)thread).IsBackground = value;
		}
		
		/// <summary>
		/// A thread can start only once, and a second Start throws ThreadStateException.
		/// </summary>
		internal static void StartThread(object thread) {
			((System.Threading.Thread)thread).Start();
		}
		
		/// <summary>
		/// Blocks the calling thread. On the UI thread, the window stops repainting for that time.
		/// </summary>
		internal static void SleepThread(int milliseconds) {
			System.Threading.Thread.Sleep(milliseconds);
		}
		
		/// <summary>
		/// Appends at the end, so the new text fills the column after those already added.
		/// </summary>
		internal static object AddSubItem(object subItems, object text) {
			return ((ListViewItem.ListViewSubItemCollection)subItems).Add((string)text);
		}
		
		internal static object GetListViewItemText(object item) {
			return ((ListViewItem)item).Text;
		}
		
		internal static Color GetLightGreenColor() {
			return Color.LightGreen;
		}
		
		internal static void SetListViewItemForeColor(object item, Color color) {
			((ListViewItem)item).ForeColor = color;
		}
		
		internal static Color GetIndianRedColor() {
			return Color.IndianRed;
		}
		
		internal static void SetListViewItemToolTip(object item, object text) {
			((ListViewItem)item).ToolTipText = (string)text;
		}
		
		internal static int GetSelectedTabIndex(object tabControl) {
			return ((TabControl)tabControl).SelectedIndex;
		}
		
		internal static void SetDialogFileName(object dialog, object fileName) {
			((FileDialog)dialog).FileName = (string)fileName;
		}
		
		internal static void ClearTextBox(object textBox) {
			((TextBoxBase)textBox).Clear();
		}
		
		internal static object ConcatObjectArray(object values) {
			return string.Concat((object[])values);
		}
		
		internal static object GetDialogFileName(object dialog) {
			return ((FileDialog)dialog).FileName;
		}
		
		/// <summary>
		/// Creates the file, or replaces an existing one completely.
		/// </summary>
		internal static void WriteFileText(object path, object contents, object encoding) {
			File.WriteAllText((string)path, (string)contents, (Encoding)encoding);
		}
		
		internal static object GetFileSystemName(object info) {
			return ((FileSystemInfo)info).Name;
		}
		
		/// <summary>
		/// Includes the leading dot, so "news.html" gives ".html". It is empty when the name has no
		/// extension.
		/// </summary>
		internal static object GetFileExtension(object info) {
			return ((FileSystemInfo)info).Extension;
		}
		
		/// <summary>
		/// Returns false rather than throwing for null, empty or invalid paths, and also for
		/// directories.
		/// </summary>
		internal static bool FileExists(object path) {
			return File.Exists((string)path);
		}
		
		internal static object LoadString(int id) {
			return Lookup.StringResources.GetString(id);
		}
		
		internal static void SetToolStripItemText(object item, object text) {
			((ToolStripItem)item).Text = (string)text;
		}
		
		internal static void SetText(object control, object text) {
			((Control)control).Text = (string)text;
		}
		
		internal static void SetColumnHeaderText(object header, object text) {
			((ColumnHeader)header).Text = (string)text;
		}
		
		internal static object GetDocumentBody(object document) {
			return ((mshtml.IHTMLDocument2)document).body;
		}
		
		internal static object GetElementInnerHtml(object element) {
			return ((mshtml.IHTMLElement)element).innerHTML;
		}
		
		internal static int AddComboBoxItem(object items, object item) {
			return ((ComboBox.ObjectCollection)items).Add(item);
		}
		
		internal static object GetComboBoxItems(object comboBox) {
			return ((ComboBox)comboBox).Items;
		}
		
		internal static void SetListControlSelectedIndex(object control, int index) {
			((ListControl)control).SelectedIndex = index;
		}
		
		internal static object GetControlText(object control) {
			return ((Control)control).Text;
		}
	}
}
