/*
 * The rest of FormArchive: its controls, the loading of its lists from the program's database
 * (the mail log between the two dates, the black list) and the one-line helpers its handlers call.
 */
namespace ContactExpress
{
	using System;
	using System.Drawing;
	using System.Runtime.CompilerServices;
	using System.Windows.Forms;
	using Collections;

	public partial class FormArchive : Form
	{
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolStrip = new ToolStrip();
			this.printButton = new ToolStripButton();
			this.printSeparator = new ToolStripSeparator();
			this.toolStripStatusLabel = new ToolStripLabel();
			this.fileSeparator = new ToolStripSeparator();
			this.deleteButton = new ToolStripButton();
			this.fileMenuItem = new ToolStripMenuItem();
			this.detailPanel = new Panel();
			this.dateLabel = new Label();
			this.startDatePicker = new DateTimePicker();
			this.endDatePicker = new DateTimePicker();
			this.statusLabel = new Label();
			this.filterCombo = new ComboBox();
			this.titleLabel = new Label();
			this.searchTextBox = new TextBox();
			this.searchButton = new Button();
			this.autoRefreshCheckBox = new CheckBox();
			this.includeArchivedCheckBox = new CheckBox();
			this.copyrightLabel = new Label();
			this.versionLabel = new Label();
			this.footerLabel = new Label();
			this.mainTabControl = new TabControl();
			this.sentPage = new TabPage();
			this.failedPage = new TabPage();
			this.blackListPage = new TabPage();
			this.sentList = new ListView();
			this.failedList = new ListView();
			this.archiveListView = new ListView();
			this.nameColumn = new ColumnHeader();
			this.typeColumn = new ColumnHeader();
			this.dateColumn = new ColumnHeader();
			this.sizeColumn = new ColumnHeader();
			this.idColumn = new ColumnHeader();
			this.descriptionColumn = new ColumnHeader();
			this.historyNameColumn = new ColumnHeader();
			this.historyDateColumn = new ColumnHeader();
			this.historyStatusColumn = new ColumnHeader();
			this.historyUserColumn = new ColumnHeader();
			this.historyNoteColumn = new ColumnHeader();
			this.historyIdColumn = new ColumnHeader();
			this.historySizeColumn = new ColumnHeader();
			this.archiveSizeColumn = new ColumnHeader();
			this.archiveNameColumn = new ColumnHeader();
			this.archiveTypeColumn = new ColumnHeader();
			this.archiveDateColumn = new ColumnHeader();
			this.checkContextMenu = new ContextMenuStrip(this.components);
			this.checkAllItem = new ToolStripMenuItem();
			this.uncheckAllItem = new ToolStripMenuItem();
			this.contextSeparator = new ToolStripSeparator();
			this.checkSelectedItem = new ToolStripMenuItem();
			this.uncheckSelectedItem = new ToolStripMenuItem();
			//
			// toolStrip: printButton exports the list of the tab in view
			//
			this.toolStrip.Items.AddRange(new ToolStripItem[] { this.printButton, this.printSeparator, this.toolStripStatusLabel, this.fileSeparator });
			this.printButton.Click += new EventHandler(this.OnExportClicked);
			//
			// detailPanel: date range, subject filter and e-mail search
			//
			this.detailPanel.Location = new Point(0, 27);
			this.detailPanel.Size = new Size(1000, 82);
			this.detailPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.dateLabel.Location = new Point(10, 12);
			this.dateLabel.Size = new Size(90, 20);
			this.startDatePicker.Location = new Point(105, 8);
			this.startDatePicker.Size = new Size(200, 25);
			this.endDatePicker.Location = new Point(315, 8);
			this.endDatePicker.Size = new Size(200, 25);
			this.statusLabel.Location = new Point(10, 50);
			this.statusLabel.Size = new Size(90, 20);
			this.filterCombo.Location = new Point(105, 46);
			this.filterCombo.Size = new Size(410, 25);
			this.titleLabel.Location = new Point(530, 50);
			this.titleLabel.Size = new Size(90, 20);
			this.searchTextBox.Location = new Point(625, 46);
			this.searchTextBox.Size = new Size(230, 25);
			this.searchButton.Location = new Point(865, 44);
			this.searchButton.Size = new Size(110, 28);
			this.searchButton.Click += new EventHandler(this.LoadLists);
			this.detailPanel.Controls.AddRange(new Control[] { this.dateLabel, this.startDatePicker, this.endDatePicker, this.statusLabel, this.filterCombo, this.titleLabel, this.searchTextBox, this.searchButton });
			//
			// lists: sent mails, refused mails, black list (with check boxes and the tick menu)
			//
			this.sentList.Columns.AddRange(new ColumnHeader[] { this.nameColumn, this.typeColumn, this.dateColumn, this.sizeColumn, this.idColumn, this.descriptionColumn });
			this.failedList.Columns.AddRange(new ColumnHeader[] { this.historyNameColumn, this.historyDateColumn, this.historyStatusColumn, this.historyUserColumn, this.historyNoteColumn, this.historyIdColumn, this.historySizeColumn });
			this.archiveListView.Columns.AddRange(new ColumnHeader[] { this.archiveSizeColumn, this.archiveNameColumn, this.archiveTypeColumn, this.archiveDateColumn });
			this.archiveSizeColumn.Width = 250;
			this.archiveNameColumn.Width = 150;
			this.archiveTypeColumn.Width = 250;
			this.archiveDateColumn.Width = 300;
			this.archiveListView.CheckBoxes = true;
			this.archiveListView.ContextMenuStrip = this.checkContextMenu;
			foreach (ListView list in new ListView[] { this.sentList, this.failedList, this.archiveListView })
			{
				list.Dock = DockStyle.Fill;
				list.View = View.Details;
				list.FullRowSelect = true;
			}
			this.sentPage.Controls.Add(this.sentList);
			this.failedPage.Controls.Add(this.failedList);
			this.blackListPage.Controls.Add(this.archiveListView);
			this.mainTabControl.TabPages.AddRange(new TabPage[] { this.sentPage, this.failedPage, this.blackListPage });
			this.mainTabControl.Location = new Point(0, 112);
			this.mainTabControl.Size = new Size(1000, 548);
			this.mainTabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.mainTabControl.SelectedIndexChanged += new EventHandler(this.HandleNoOp);
			//
			// checkContextMenu: tick or untick every row, or the highlighted rows
			//
			this.checkAllItem.Text = "Check all";
			this.checkAllItem.Click += new EventHandler(this.CheckAllItems);
			this.uncheckAllItem.Text = "Uncheck all";
			this.uncheckAllItem.Click += new EventHandler(this.UncheckAllItems);
			this.checkSelectedItem.Text = "Check selected";
			this.checkSelectedItem.Click += new EventHandler(this.CheckSelectedItems);
			this.uncheckSelectedItem.Text = "Uncheck selected";
			this.uncheckSelectedItem.Click += new EventHandler(this.UncheckSelectedItems);
			this.checkContextMenu.Items.AddRange(new ToolStripItem[] { this.checkAllItem, this.uncheckAllItem, this.contextSeparator, this.checkSelectedItem, this.uncheckSelectedItem });
			this.checkContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenuOpening);
			//
			// FormArchive
			//
			this.Name = "FormArchive";
			this.ClientSize = new Size(1000, 660);
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Controls.Add(this.mainTabControl);
			this.Controls.Add(this.detailPanel);
			this.Controls.Add(this.toolStrip);
			this.Load += new EventHandler(this.RefreshLocalizedTexts);
			this.Shown += new EventHandler(this.ApplyWindowLayout);
			this.FormClosing += new FormClosingEventHandler(this.HandleFormClosing);
		}

		/// <summary>
		/// Opens the program's database and lists the subjects of the mail log in the filter box.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadSubjects()
		{
			archiveSession.Connect(OleDbStore.DataSource);
			string sql = "SELECT DISTINCT Subject FROM MailLog ORDER BY Subject";
			archiveSession.LoadGrid(sql, 1, archiveSession.CountRows(sql));
			for (int row = 1; row <= archiveSession.GetRowCount(); row++)
			{
				this.filterCombo.Items.Add(archiveSession.GetCell(1, row));
			}
		}

		/// <summary>
		/// Loads the mails logged from the start date to the end of the end date whose address
		/// holds the search text and whose subject starts with the filter text: sent mails on the
		/// first tab, refused ones with their error on the second. The third tab gets the black
		/// list, every date (its dates are hidden in black-list mode).
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadLists(object sender, EventArgs e)
		{
			DateTime from = this.startDatePicker.Value.Date;
			DateTime to = this.endDatePicker.Value.Date.AddDays(1);
			string email = "%" + this.searchTextBox.Text + "%";
			string subject = this.filterCombo.Text + "%";
			FillList(this.sentList, "SELECT SentDate, Email, Subject, Sender, Server, Status FROM MailLog WHERE SentDate >= ? AND SentDate < ? AND Email LIKE ? AND Subject LIKE ? AND Error = '' ORDER BY SentDate", 6, from, to, email, subject);
			FillList(this.failedList, "SELECT SentDate, Email, Subject, Sender, Server, Status, Error FROM MailLog WHERE SentDate >= ? AND SentDate < ? AND Email LIKE ? AND Subject LIKE ? AND Error <> '' ORDER BY SentDate", 7, from, to, email, subject);
			FillList(this.archiveListView, "SELECT Email, AddedDate, Subject, Reason FROM BlackList WHERE Email LIKE ? ORDER BY Email", 4, email);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void FillList(ListView list, string sql, int columns, params object[] values)
		{
			list.Items.Clear();
			archiveSession.LoadGrid(sql, columns, archiveSession.CountRows(sql, values), values);
			for (int row = 1; row <= archiveSession.GetRowCount(); row++)
			{
				ListViewItem item = list.Items.Add(archiveSession.GetCell(1, row));
				for (int column = 2; column <= columns; column++)
				{
					item.SubItems.Add(archiveSession.GetCell(column, row));
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RunStartupInitialization() => Startup.StartupHelper.Initialize();
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void PrepareForm(object form) => Startup.StartupHelper.PrepareForm(form);
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ReadPrimaryKey() => AppResources.LauncherHost.ReadPrimaryKey();
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetStatusText() => AppResources.LauncherHost.GetStatusText();
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object LookupString(int id) => Lookup.StringResources.GetString(id);
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ReadIniValue(object section, object key) => AppResources.LauncherHost.ReadIniValue(section, key);
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ReadIniEntry(object key) => AppResources.LauncherHost.ReadIniEntry(key);
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetControlText(object control, object text) => ((Control)control).Text = (string)text;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetControlName(object control) => ((Control)control).Name;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetToolStripItemText(object item, object text) => ((ToolStripItem)item).Text = (string)text;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetToolStripItemVisible(object item, bool visible) => ((ToolStripItem)item).Visible = visible;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetColumnHeaderText(object column, object text) => ((ColumnHeader)column).Text = (string)text;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetColumnHeaderWidth(object column, int width) => ((ColumnHeader)column).Width = width;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetControlVisible(object control, bool visible) => ((Control)control).Visible = visible;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetControlTop(object control, int top) => ((Control)control).Top = top;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetControlHeight(object control, int height) => ((Control)control).Height = height;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetControlHeight(object control) => ((Control)control).Height;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetTabPages(object tabControl) => ((TabControl)tabControl).TabPages;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RemoveTabPage(object pages, object page) => ((TabControl.TabPageCollection)pages).Remove((TabPage)page);
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetSelectedTabPage(object tabControl, object page)
		{
			((TabControl)tabControl).SelectedTab = (TabPage)page;
			// Mono leaves the page hidden when it was already selected after the pages before it were removed.
			((Control)page).Visible = true;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatThreeStrings(object first, object second, object third) => string.Concat((string)first, (string)second, (string)third);
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DisconnectStore(object store) => ((OleDbStore)store).Disconnect();
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetPrimaryScreen() => Screen.PrimaryScreen;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Rectangle GetScreenBounds(object screen) => ((Screen)screen).Bounds;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetWindowState(object form, FormWindowState state) => ((Form)form).WindowState = state;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool FocusControl(object control) => ((Control)control).Focus();
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SelectControl(object control) => ((Control)control).Select();
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetPickerValue(object picker, DateTime value) => ((DateTimePicker)picker).Value = value;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DateTime GetToday() => DateTime.Today;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ProcessPendingEvents() => Application.DoEvents();
	}
}
