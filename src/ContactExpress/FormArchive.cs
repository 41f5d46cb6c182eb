/*
 * Sets up the archive browser window and fills it when it opens. The constructor prepares state
 * and builds the controls, and the blacklist flag it stores shapes the text and layout pass and
 * the opening pass. The text pass labels the controls, sizes the columns, and hides or removes
 * panels for the blacklist view. The opening pass sizes the window from the primary screen,
 * presets the date range, and loads the list.
 */
namespace ContactExpress
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Collections;

    public partial class FormArchive : Form
    {
        private IContainer components;
        private ToolStrip toolStrip;
        private Panel detailPanel;
        private ComboBox filterCombo;
        private Label titleLabel;
        private Label dateLabel;
        private Label statusLabel;
        private Button searchButton;
        private DateTimePicker startDatePicker;
        private DateTimePicker endDatePicker;
        private ListView sentList;
        private TextBox searchTextBox;
        private ImageList iconList;
        private RichTextBox notesTextBox;
        private RichTextBox detailsTextBox;
        private CheckBox includeArchivedCheckBox;
        private CheckBox autoRefreshCheckBox;
        private ColumnHeader nameColumn;
        private ColumnHeader typeColumn;
        private ColumnHeader dateColumn;
        private ColumnHeader sizeColumn;
        private ProgressBar busyProgressBar;
        private TabControl mainTabControl;
        private TabPage sentPage;
        private TabPage failedPage;
        private TabPage blackListPage;
        private ColumnHeader idColumn;
        private ColumnHeader descriptionColumn;
        private ListView failedList;
        private ColumnHeader historyNameColumn;
        private ColumnHeader historyDateColumn;
        private ColumnHeader historyStatusColumn;
        private ColumnHeader historyUserColumn;
        private ColumnHeader historyNoteColumn;
        private ColumnHeader historyIdColumn;
        private ColumnHeader historySizeColumn;
        private RichTextBox logTextBox;
        private Label footerLabel;
        private Label versionLabel;
        private Label copyrightLabel;
        private ProgressBar exportProgressBar;
        private ProgressBar importProgressBar;
        private Panel leftPanel;
        private Panel rightPanel;
        private ToolStripLabel toolStripStatusLabel;
        private RichTextBox previewTextBox;
        private ListView archiveListView;
        private ColumnHeader archiveNameColumn;
        private ColumnHeader archiveTypeColumn;
        private ColumnHeader archiveDateColumn;
        private ColumnHeader archiveSizeColumn;
        private MenuStrip menuStrip;
        private ToolStripMenuItem fileMenuItem;
        private ToolStripSeparator fileSeparator;
        private ToolStripButton deleteButton;
        private ToolStripSeparator toolbarSeparator;
        private ToolStripButton printButton;
        private ToolStripSeparator printSeparator;
        private WebBrowser htmlViewer;
        private ContextMenuStrip listContextMenu;
        private ToolStripMenuItem openItem;
        private ContextMenuStrip checkContextMenu;
        private ToolStripMenuItem checkAllItem;
        private ToolStripMenuItem uncheckAllItem;
        private ToolStripMenuItem checkSelectedItem;
        private ToolStripSeparator contextSeparator;
        private ToolStripMenuItem uncheckSelectedItem;

        /// <summary>
        /// Created once in the constructor and handed to DisconnectStore when the form closes.
        /// </summary>
        private OleDbStore archiveSession;
        /// <summary>
        /// Seeded from the millisecond part of the clock only, so the seed is between 0 and 999.
        /// </summary>
        private Random random;
        private string userName;
        private string selectedFilePath;
        private string searchText;

        /// <summary>
        /// Copied from the constructor argument after InitializeComponent. It is read by
        /// RefreshLocalizedTexts and ApplyWindowLayout, which take event-handler signatures, so it
        /// must be set before either of them runs.
        /// </summary>
        private bool showBlacklist;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public FormArchive(bool Affiche_Liste_Noire)
        {
            // Runs before any field is assigned or any control exists, so nothing it does can rely
            // on the form's own state.
            RunStartupInitialization();
            archiveSession = new OleDbStore();
            random = new Random(DateTime.Now.Millisecond);
            // Keeps the user name for the form's lifetime; the cast assumes the helper returns a
            // string.
            userName = (string)ReadPrimaryKey();
            PrepareForm(this);

            //
            // Requis pour la prise en charge du Concepteur Windows Forms
            //
            InitializeComponent();
            showBlacklist = Affiche_Liste_Noire;
            // Replaces the shared footer of the launcher host each time an archive form is built.
            AppResources.LauncherHost.Footer = GetStatusText();
        }

        #region AleaLibre

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string GenerateCode()
        {
            // Next has an exclusive upper bound, so the number runs from 0 to 9999998. ToString
            // adds no padding, so this part is between one and seven digits long.
            string number = null;
            number = random.Next(0, 9999999).ToString();
            // Each letter draws a code from 65 up to 89, giving a capital from A to Y.
            char A = (char)random.Next(65, 90);
            char B = (char)random.Next(65, 90);
            char C = (char)random.Next(65, 90);

            // Joins the digits, a fixed boxed string, and the three letters, in that order. For
            // example, 42 followed by the letters Q, B and Z gives "42", then the fixed string,
            // then "QBZ".
            return string.Concat(number, (string)LookupString(15442), A.ToString(), B.ToString(), C.ToString());
        }

        #endregion

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RefreshLocalizedTexts(object sender, EventArgs e)
        {
            // Each label's text comes from a lookup keyed on this form's name plus a number.
            SetControlText(statusLabel, ReadIniValue(GetControlName(this), LookupString(9154)));
            SetControlText(dateLabel, ReadIniValue(GetControlName(this), LookupString(9146)));
            SetControlText(titleLabel, ReadIniValue(GetControlName(this), LookupString(9162)));
            // Unlike the labels above, the search button's lookup is keyed on a second boxed value
            // rather than the form name.
            SetControlText(searchButton, ReadIniValue(LookupString(25248), LookupString(9138)));
            // These two lookups are only stored in fields and not shown on any control.
            selectedFilePath = (string)ReadIniValue(GetControlName(this), LookupString(9194));
            searchText = (string)ReadIniValue(GetControlName(this), LookupString(14546));

            SetToolStripItemText(fileMenuItem, ReadIniEntry(LookupString(25268)));
            SetControlText(autoRefreshCheckBox, ReadIniEntry(LookupString(25276)));
            SetControlText(includeArchivedCheckBox, ReadIniEntry(LookupString(25286)));
            SetControlText(copyrightLabel, ReadIniEntry(LookupString(25296)));
            SetControlText(versionLabel, ReadIniEntry(LookupString(25306)));
            SetControlText(footerLabel, ReadIniEntry(LookupString(25316)));
            SetControlText(blackListPage, ReadIniEntry(LookupString(25316)));
            SetControlText(sentPage, ReadIniEntry(LookupString(25296)));
            SetControlText(failedPage, ReadIniEntry(LookupString(25306)));
            SetToolStripItemText(printButton, ReadIniEntry(LookupString(25326)));
            SetToolStripItemText(deleteButton, ReadIniEntry(LookupString(25336)));

            SetColumnHeaderText(nameColumn, ReadIniEntry(LookupString(25346)));
            SetColumnHeaderText(typeColumn, ReadIniEntry(LookupString(25356)));
            SetColumnHeaderText(dateColumn, ReadIniEntry(LookupString(25366)));
            SetColumnHeaderText(sizeColumn, ReadIniEntry(LookupString(25376)));
            SetColumnHeaderText(idColumn, ReadIniEntry(LookupString(25386)));
            SetColumnHeaderText(descriptionColumn, ReadIniEntry(LookupString(25396)));
            SetColumnHeaderText(historyNameColumn, ReadIniEntry(LookupString(25406)));
            SetColumnHeaderText(historyDateColumn, ReadIniEntry(LookupString(25356)));
            SetColumnHeaderText(historyStatusColumn, ReadIniEntry(LookupString(25366)));
            SetColumnHeaderText(historyUserColumn, ReadIniEntry(LookupString(25416)));
            SetColumnHeaderText(historyNoteColumn, ReadIniEntry(LookupString(25396)));
            SetColumnHeaderText(historyIdColumn, ReadIniEntry(LookupString(25346)));
            SetColumnHeaderText(historySizeColumn, ReadIniEntry(LookupString(25376)));
            // The archive columns get their text here but no width in the block below, so they
            // keep the widths set by InitializeComponent.
            SetColumnHeaderText(archiveSizeColumn, ReadIniEntry(LookupString(25406)));
            SetColumnHeaderText(archiveNameColumn, ReadIniEntry(LookupString(25426)));
            SetColumnHeaderText(archiveTypeColumn, ReadIniEntry(LookupString(25436)));
            SetColumnHeaderText(archiveDateColumn, ReadIniEntry(LookupString(25416)));

            // Fixed pixel widths, applied every time this handler runs, overwrite any width the
            // user has dragged.
            SetColumnHeaderWidth(nameColumn, 190);
            SetColumnHeaderWidth(typeColumn, 190);
            SetColumnHeaderWidth(dateColumn, 190);
            SetColumnHeaderWidth(sizeColumn, 190);
            SetColumnHeaderWidth(idColumn, 65);
            SetColumnHeaderWidth(descriptionColumn, 110);
            SetColumnHeaderWidth(historyNameColumn, 145);
            SetColumnHeaderWidth(historyDateColumn, 130);
            SetColumnHeaderWidth(historyStatusColumn, 130);
            SetColumnHeaderWidth(historyUserColumn, 190);
            SetColumnHeaderWidth(historyNoteColumn, 110);
            SetColumnHeaderWidth(historyIdColumn, 150);
            SetColumnHeaderWidth(historySizeColumn, 80);

            // The blacklist view keeps only the black list tab. It hides the detail panel and moves
            // the tab control up to 30 pixels from the top.
            if (showBlacklist)
            {
                SetControlVisible(detailPanel, false);
                SetControlTop(mainTabControl, 30);
                // The tab control fills the form except for 92 pixels. A form 700 pixels tall
                // gives a tab control 608 pixels tall.
                SetControlHeight(mainTabControl, GetControlHeight(this) - 92);
                // The sent and failed tabs are removed, not hidden, so they cannot be reached
                // again in this form instance.
                RemoveTabPage(GetTabPages(mainTabControl), sentPage);
                RemoveTabPage(GetTabPages(mainTabControl), failedPage);
                SetToolStripItemVisible(toolStripStatusLabel, false);
                SetToolStripItemVisible(fileSeparator, false);
                // The window title is the application title, a separator and a text that depends
                // on the view; the other view uses a different key.
                SetControlText(this, ConcatThreeStrings(AppResources.LauncherHost.AppTitle, LookupString(8474), ReadIniEntry(LookupString(25446))));
            }
            else
            {
                SetControlText(this, ConcatThreeStrings(AppResources.LauncherHost.AppTitle, LookupString(8474), ReadIniEntry(LookupString(25454))));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void HandleFormClosing(object sender, FormClosingEventArgs e) {
            // Closes the session created in the constructor before the form goes away.
            DisconnectStore(archiveSession);
        }
		
		#region EventHandler
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ApplyWindowLayout(object sender, EventArgs e)
        {
            // Either a narrow or a short primary screen maximizes the form. A 1366 by 768 screen
            // is wider than 1280 but no taller than 800, so it is maximized. A 1920 by 1080 screen
            // keeps the normal state.
            Rectangle R = GetScreenBounds(GetPrimaryScreen());
            if (R.Width <= 1280) {
                SetWindowState(this, FormWindowState.Maximized);
            }
            else if (R.Height <= 800) {
                SetWindowState(this, FormWindowState.Maximized);
            }
            else {
                SetWindowState(this, FormWindowState.Normal);
            }

            // Runs before the date pickers are set, so it cannot depend on the preset range.
            LoadSubjects();
            FocusControl(filterCombo);
            // When the service is not running, both pickers get one fixed day and the lists are
            // loaded at once. When it is running, the range covers the last three days up to
            // today and nothing is loaded here.
            if (!AppResources.LauncherHost.IsServiceRunning) {
                SetPickerValue(startDatePicker, new DateTime(2015, 4, 4));
                SetPickerValue(endDatePicker, new DateTime(2015, 4, 4));
                LoadLists(this, new EventArgs());
            }
            else {
                SetPickerValue(startDatePicker, GetToday().AddDays(-3));
                SetPickerValue(endDatePicker, GetToday());
            }

            // Takes focus after filterCombo was focused above, so the search box ends up with the
            // caret.
            SelectControl(searchTextBox);
            FocusControl(searchTextBox);

            if (showBlacklist) {
                // Lets pending window messages run before the tab switch. The list is then loaded
                // with the black list tab selected. If the service branch above also loaded it, the
                // list is loaded a second time.
                ProcessPendingEvents();
                SetSelectedTabPage(mainTabControl, blackListPage);
                LoadLists(this, new EventArgs());
            }
        }

        /// <summary>
        /// Has an empty body, so any event routed to it is ignored.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void HandleNoOp(object sender, EventArgs e) {
            
        }
        #endregion
    }
}
