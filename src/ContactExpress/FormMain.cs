/*
 * Runs the main window of the program. The constructor starts application tasks and applies styles
 * before the designer controls are built. The form's events then shape the e-mail list view and
 * react to the mode that LauncherHost reports. The resize handler collapses and locks most result
 * columns unless navigation is on, then calls UpdateLayout so the e-mail column fills the
 * remaining width. Showing the form maximizes it, sets its title and focus, and may start
 * RunSearch. Closing asks for confirmation while the service runs, shows a FormFinDemo dialog on
 * one stored page, and otherwise informs the user and clears stored state.
 */
using AppResources;
using ComponentOwl.BetterListView;
using ContactExtraction;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;

namespace ContactExpress
{
	public partial class FormMain : Form
	{
		private AnalysisRequest searchEngine;
		/// <summary>
		/// Public, so other classes can read or set it; it starts false.
		/// </summary>
		public bool StopMoteurRecherche = false;
		private FormSplashScreen splashScreen;
		private int splashTicks;
		private int splashSeconds = 2;
		private System.Windows.Forms.Timer mainTimer = new System.Windows.Forms.Timer();
		/// <summary>
		/// Receives the form's top coordinate from GetControlTop in OnResizeLayout.
		/// </summary>
		private int savedTop = 0;
		private bool hasManualEmails;
		private int highPriorityCount;
		public int Info_Performance_Haute;
		public int Info_Performance_Moyenne;
		/// <summary>
		/// Receives the left coordinate of listViewEmail in OnResizeLayout.
		/// </summary>
		private int scrollOffset;
		/// <summary>
		/// Receives the height of bottomPanel2 in OnResizeLayout.
		/// </summary>
		private int visibleRowCount;
		/// <summary>
		/// Public item collection, created empty when the form is constructed.
		/// </summary>
		public BetterListViewItemCollection BetterListViewItemCollection = new BetterListViewItemCollection();
		private bool isProcessingQueue;
		public StringCollection EMail_Ajout_Manuel = new StringCollection();
		/// <summary>
		/// These public text fields start as empty strings rather than null, so readers can compare
		/// or concatenate them without null checks.
		/// </summary>
		public string Pertinence_Haute = string.Empty;
		public string Pertinence_Moyenne = string.Empty;
		public string Email_Probable = string.Empty;
		public string Performance_Site = string.Empty;
		public string Performance_Email = string.Empty;
		public string SearchProgress = string.Empty;
		private int demoCounter;
		private int elapsedTicks;
		private int maxTicks = 15;
		private int tickCounter;
		private StringCollection emailAddresses = new StringCollection();
		private string emailQuery = string.Empty;
		private System.ComponentModel.IContainer components;
		internal System.Windows.Forms.ToolStripMenuItem fileMenuItem;
		internal System.Windows.Forms.MenuStrip menuStrip;
		private System.Windows.Forms.ImageList iconList;
		private System.Windows.Forms.ImageList statusIconList;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.ToolStripMenuItem openMenuItem;
		private System.Windows.Forms.ToolStripMenuItem importMenuItem;
		private System.Windows.Forms.ContextMenuStrip listContextMenu;
		private System.Windows.Forms.ToolStripMenuItem EditMenuItem;
		private System.Windows.Forms.ToolStripSeparator contextSeparator;
		private System.Windows.Forms.ToolStripMenuItem clearMenuItem;
		private System.Windows.Forms.ImageList flagImageList;
		private System.Windows.Forms.TextBox inputTextBox;
		private System.Windows.Forms.ToolStripMenuItem menuSettings;
		private System.Windows.Forms.ToolStripSeparator FirstSeparator;
		private System.Windows.Forms.ToolStripMenuItem helpMenuItem;
		private System.Windows.Forms.ToolStripMenuItem aboutMenuItem;
		private System.Windows.Forms.OpenFileDialog importFileDialog;
		private System.Windows.Forms.FolderBrowserDialog folderDialog;
		private System.Windows.Forms.ToolStripMenuItem menuView;
		private System.Windows.Forms.ToolStripSeparator SecondSeparator;
		private System.Windows.Forms.ToolStripMenuItem menuTools;
		public System.Windows.Forms.OpenFileDialog openFileDialog;
		public System.Windows.Forms.Timer timerDemonstration;
		private System.Windows.Forms.ToolStripMenuItem menuEdit;
		private System.Windows.Forms.ToolStripMenuItem menuWindow;
		private System.Windows.Forms.ToolStripSeparator stopSeparator;
		private System.Windows.Forms.ToolStripMenuItem stopMenuItem;
		private System.Windows.Forms.ToolStripMenuItem menuTheme;
		private System.Windows.Forms.ToolStripMenuItem menuUpdates;
		private System.Windows.Forms.ToolStripMenuItem languageMenuItem;
		private System.Windows.Forms.ToolStripMenuItem exitMenuItem;
		private System.Windows.Forms.ToolStripMenuItem editMenuItem;
		private System.Windows.Forms.ToolStripMenuItem exportAllMenuItem;
		private System.Windows.Forms.ToolStripSeparator exportSeparator;
		private System.Windows.Forms.WebBrowser browserView;
		private System.Windows.Forms.ToolStripMenuItem menuLog;
		public System.Windows.Forms.ListBox listBox_Bing__Requette_Moteur;
		public System.Windows.Forms.ListBox listBox_Yahoo__Requette_Moteur;
		public System.Windows.Forms.ListBox listBox_Google__Requette_Moteur;
		public System.Windows.Forms.Label labelMotCleCompteurBing;
		public System.Windows.Forms.Label labelMotCleCompteurYahoo;
		public System.Windows.Forms.Label labelMotCleCompteurGoogle;
		private System.Windows.Forms.Label bingHeaderLabel;
		private System.Windows.Forms.Label yahooHeaderLabel;
		private System.Windows.Forms.Label googleHeaderLabel;
		public System.Windows.Forms.ListBox listBoxMotCleBing;
		public System.Windows.Forms.ListBox listBoxMotCleYahoo;
		public System.Windows.Forms.ListBox listBoxMotCleGoogle;
		private System.Windows.Forms.Label keywordLabel;
		public System.Windows.Forms.ListBox listBoxMotCle;
		public System.Windows.Forms.Label labelUrlNbrAnalyseCompteur;
		public System.Windows.Forms.ListBox listBoxUrlRechercheBing;
		private System.Windows.Forms.Label emailListLabel;
		public System.Windows.Forms.Label labelListViewEmail;
		public BetterListView listViewEmail;
		private System.Windows.Forms.Label urlCountLabel;
		public System.Windows.Forms.Label labelYahooNbr;
		public System.Windows.Forms.Label labelBingNbr;
		public System.Windows.Forms.Label labelGoogleNbr;
		public System.Windows.Forms.Panel panelYahoo;
		public System.Windows.Forms.Panel panelBing;
		public System.Windows.Forms.Panel panelGoogle;
		public System.Windows.Forms.Panel panelRechercheEmail10;
		public System.Windows.Forms.Panel panelRechercheEmail9;
		public System.Windows.Forms.Panel panelRechercheEmail8;
		public System.Windows.Forms.Panel panelRechercheEmail7;
		public System.Windows.Forms.Panel panelRechercheEmail6;
		public System.Windows.Forms.Panel panelRechercheEmail5;
		public System.Windows.Forms.Panel panelRechercheEmail4;
		public System.Windows.Forms.Panel panelRechercheEmail3;
		public System.Windows.Forms.Panel panelRechercheEmail2;
		public System.Windows.Forms.Panel panelRechercheEmail1;
		private System.Windows.Forms.Label intervalCaptionLabel;
		public System.Windows.Forms.Label labelTimerIntervalEmail;
		public System.Windows.Forms.Label labelEmailBusy;
		private System.Windows.Forms.Timer emailTimer;
		private System.Windows.Forms.Panel emailPanel;
		private System.Windows.Forms.Panel sitePanel;
		private System.Windows.Forms.Label labelSiteTitle;
		private System.Windows.Forms.Label labelPerformanceTitle;
		public System.Windows.Forms.Button buttonStop;
		private System.Windows.Forms.Label labelPerformance;
		public System.Windows.Forms.Label label_Infos_Performance_Haute;
		public System.Windows.Forms.Label label_Infos_Performance_Moyenne;
		public System.Windows.Forms.Label label_Infos_Url;
		public System.Windows.Forms.Label label_Infos_Email_Site;
		private System.Windows.Forms.Panel listPanel;
		private System.Windows.Forms.CheckBox autoStartCheckBox;
		private System.Windows.Forms.CheckBox checkBoxAutoScroll;
		private System.Windows.Forms.CheckBox checkBoxFilterDomain;
		private System.Windows.Forms.Label labelFooter;
		private System.Windows.Forms.Button buttonBrowse;
		private System.Windows.Forms.Button buttonOptions;
		private System.Windows.Forms.Button buttonPause;
		private System.Windows.Forms.Label labelEmailTitle;
		private System.Windows.Forms.CheckBox checkBoxSearchSubject;
		private System.Windows.Forms.CheckBox checkBoxSearchSender;
		private System.Windows.Forms.Label labelTotal;
		private System.Windows.Forms.CheckBox blackListCheckBox;
		private System.Windows.Forms.CheckBox checkBoxBoldMatches;
		private System.Windows.Forms.CheckBox checkBoxCheckedCount;
		private System.Windows.Forms.ToolStripMenuItem debugMenuItem;
		private System.Windows.Forms.ToolStripSeparator debugSeparator;
		private System.Windows.Forms.ToolStripMenuItem menuDocuments;
		private System.Windows.Forms.Timer autoRefreshTimer;
		private System.Windows.Forms.Timer progressTimer;
		private System.Windows.Forms.ToolStripMenuItem FirstMenuItem;
		private System.Windows.Forms.ToolStripMenuItem SecondMenuItem;
		private System.Windows.Forms.TextBox searchTextBox;
		private System.Windows.Forms.Label statusLabel;
		private System.Windows.Forms.Label emailLabel;
		private System.Windows.Forms.Label labelDuration;
		private System.Windows.Forms.Panel bottomPanel2;
		private System.Windows.Forms.ToolStripMenuItem importMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem menuItemSave;
		private System.Windows.Forms.Label engineLabel;
		private System.Windows.Forms.Label keywordCountLabel;
		private System.Windows.Forms.Label labelHint;
		private System.Windows.Forms.ToolStripMenuItem filterMenuItem;
		private System.Windows.Forms.ToolStripSeparator filterSeparator;
		private System.Windows.Forms.ToolStripSeparator windowSeparator;
		private System.Windows.Forms.ToolStripMenuItem exportMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ThirdMenuItem;
		private System.Windows.Forms.ToolStripMenuItem arrangeMenuItem;
		private System.Windows.Forms.ToolStripSeparator arrangeSeparator;
		private System.Windows.Forms.ToolStripSeparator helpSeparator;
		public System.Windows.Forms.Panel panelEngine;
		public System.Windows.Forms.ListBox listBoxMotCleRecherche;
		private System.Windows.Forms.Label potentialUrlLabel;
		public System.Windows.Forms.ListBox listBoxUrlPotentiel;
		private System.Windows.Forms.Label blackListLabel;
		private System.Windows.Forms.Button clearButton;
		public System.Windows.Forms.ListBox listBoxUrlRechercheYahoo;
		public System.Windows.Forms.ListBox listBoxUrlRechercheGoogle;
		public System.Windows.Forms.ListBox listBoxEmailAttente;
		private System.Windows.Forms.Label engineListLabel;
		public System.Windows.Forms.ListBox listBoxURLBlackList;
		private System.Windows.Forms.Label emailQueueLabel;
		private System.Windows.Forms.Timer minuteTimer;
		private System.Windows.Forms.Button startButton;
		/// <summary>
		/// Columns of listViewEmail. OnResizeLayout zeroes five of them and locks resizing of the
		/// e-mail column. columnHeaderSite keeps its width and is used in the e-mail width formula
		/// in UpdateLayout.
		/// </summary>
		private BetterListViewColumnHeader columnHeaderSite;
		private BetterListViewColumnHeader columnHeaderEmail;
		private BetterListViewColumnHeader keywordColumn;
		private BetterListViewColumnHeader siteColumn;
		private BetterListViewColumnHeader statusColumn;
		private BetterListViewColumnHeader countColumn;
		private BetterListViewColumnHeader pertinenceColumn;
		public AGauge aGaugeEmailMinute;
		public AGauge aGaugeSiteMinute;
		private Panel progressPanel;
		public System.Windows.Forms.Label labelSearchProgress;
		private StatusStrip statusStrip;
		private System.Windows.Forms.ToolStripMenuItem licenseMenuItem;
		private System.Windows.Forms.ToolStripSeparator licenseSeparator;
		private System.Windows.Forms.Panel sidePanel;
		private System.Windows.Forms.Panel bottomPanel;
		private System.Windows.Forms.Timer emailTimer2;

		/// <summary>
		/// NoInlining keeps this constructor as its own call frame, so it is never merged into its
		/// caller.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public FormMain()
		{
			// StartAppTasks and ApplyVisualStyles run before InitializeComponent creates the
			// designer controls, so they run while fields such as listViewEmail are still
			// unassigned.
			StartAppTasks();
			ApplyVisualStyles();
			InitializeComponent();
		}
		/// <summary>
		/// Records the form top, the list view left and the height of bottomPanel2, then runs
		/// StartupSequence and ApplyLocalizedText and shapes the column set. It ends by calling
		/// UpdateLayout directly, so the e-mail column is sized without waiting for another layout
		/// event.
		/// </summary>
		private void OnResizeLayout(object sender, EventArgs e)
		{
			savedTop = GetControlTop(this);
			StartupSequence();
			ApplyLocalizedText();
			scrollOffset = GetControlLeft(listViewEmail);
			visibleRowCount = GetControlHeight(bottomPanel2);
			// Outside navigation mode only the e-mail and site columns stay visible. Five columns
			// get width 0 and six lose user resizing, so the hidden ones cannot be dragged back
			// open.
			if (!LauncherHost.IsNavigating) {
				SetColumnHeaderWidth(pertinenceColumn, 0);
				SetColumnHeaderWidth(keywordColumn, 0);
				SetColumnHeaderWidth(siteColumn, 0);
				SetColumnHeaderWidth(statusColumn, 0);
				SetColumnHeaderWidth(countColumn, 0);
				SetColumnHeaderAllowResize(columnHeaderEmail, false);
				SetColumnHeaderAllowResize(pertinenceColumn, false);
				SetColumnHeaderAllowResize(keywordColumn, false);
				SetColumnHeaderAllowResize(siteColumn, false);
				SetColumnHeaderAllowResize(statusColumn, false);
				SetColumnHeaderAllowResize(countColumn, false);
			}
			// Calls the layout handler with a fresh EventArgs, so the column width and button
			// visibility match the current size at once.
			UpdateLayout(this, new EventArgs());
			// The export-all item and its separator are hidden together, so no stray separator is
			// left in the menu.
			SetToolStripItemVisible(exportAllMenuItem, false);
			SetToolStripItemVisible(exportSeparator, false);
		}
		/// <summary>
		/// Hides panelEngine, the panel that OnFormShown shows when LauncherHost.IsConfigLoaded is
		/// true.
		/// </summary>
		private void HideEnginePanel(object sender, EventArgs e)
		{
			SetControlVisible(panelEngine, false);
		}
		/// <summary>
		/// RunSearch runs at most once per show. With the service stopped and navigation off, it
		/// starts from the first block. With navigation on, it starts from the last block, and the
		/// inner IsNavigating check keeps the first block from starting it a second time. With the
		/// service running and navigation off, it does not run.
		/// </summary>
		private void OnFormShown(object sender, EventArgs e)
		{
			SetFormWindowState(this, FormWindowState.Maximized);
			if (LauncherHost.IsConfigLoaded) {
				SetControlVisible(panelEngine, true);
			}
			SetControlText(this, LauncherHost.AppTitle);
			// Select and then Focus put the caret in inputTextBox, so typing goes there at once.
			SelectControl(inputTextBox);
			FocusControl(inputTextBox);
			// The log menu item and timerDemonstration are turned on only when the service is not
			// running.
			if (!LauncherHost.IsServiceRunning) {
				SetToolStripItemVisible(menuLog, true);
				SetTimerEnabled(timerDemonstration, true);
				if (!LauncherHost.IsNavigating) {
					RunSearch(this, new EventArgs());
				}
			}
			// The footer is read from storage on every show, whatever the mode, before the refresh
			// that runs for the service below.
			LauncherHost.Footer = GetStatusText();
			if (LauncherHost.IsServiceRunning) {
				RefreshStoredData();
				PersistStoredData();
			}
			if (LauncherHost.IsNavigating) {
				RunSearch(this, new EventArgs());
			}
		}
		/// <summary>
		/// Has three outcomes. While the service runs and the download is not complete, a Yes/No
		/// prompt decides, and No sets Cancel so the form stays open. Once the download is
		/// complete, the form closes with no prompt. Otherwise closing goes ahead after a final
		/// dialog.
		/// </summary>
		private void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			if (LauncherHost.IsServiceRunning || LauncherHost.IsDownloadComplete) {
				if (!LauncherHost.IsDownloadComplete && ShowMessage(JoinFourStrings(ReadIniValue(GetControlName(this), LookupByIndex(40772)), LookupByIndex(8502), LauncherHost.AppTitle, LookupByIndex(40782)), LauncherHost.AppTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
					SetCancelFlag(e, true);
				}
				// Returns in both sub-cases, so the FormFinDemo dialog and ClearStoredState below
				// never run while the service runs or after the download completes.
				return;
			}
			// Lets queued window messages be handled before the page check and the dialogs below.
			PumpMessages();
			// When the current page equals one stored string, FormFinDemo is shown modally and the
			// method returns, skipping the message box and ClearStoredState.
			if (AreStringsEqual(LauncherHost.CurrentPage, LookupByIndex(13932))) {
				RunModalDialog(new FormFinDemo());
				return;
			}
			// Covers every other case with a message built from the form name, the title and
			// stored strings, after which stored state is cleared. Cancel is never set on this
			// path, so the form closes.
			ShowMessage(JoinThreeStrings(ReadIniValue(GetControlName(this), LookupByIndex(40754)), LauncherHost.AppTitle, LookupByIndex(40764)), LauncherHost.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			ClearStoredState();
		}
		/// <summary>
		/// Sizes the e-mail column to fill the list view, and shows the three extra buttons only
		/// when listPanel is wide enough.
		/// </summary>
		private void UpdateLayout(object sender, EventArgs e)
		{
			if (!LauncherHost.IsNavigating && GetFormWindowState(this) != FormWindowState.Minimized) {
				// The e-mail width is the list view width minus the site column width minus 50.
				// For example, 900 − 250 − 50 gives 600. This is skipped while minimized or
				// navigating, so the previous width stays.
				SetColumnHeaderWidth(columnHeaderEmail, GetControlWidth(listViewEmail) - GetColumnHeaderWidth(columnHeaderSite) - 50);
			}
			// The threshold is inclusive. At 984 pixels the Pause, Browse and Options buttons
			// show, and at 983 all three hide together.
			if (GetControlWidth(listPanel) >= 984) {
				SetControlVisible(buttonPause, true);
				SetControlVisible(buttonBrowse, true);
				SetControlVisible(buttonOptions, true);
			} else {
				SetControlVisible(buttonPause, false);
				SetControlVisible(buttonBrowse, false);
				SetControlVisible(buttonOptions, false);
			}
		}
		/// <summary>
		/// This handler and OnTimerRefresh both pass the form to CloseFormInstance, so a refresh
		/// request and a timer tick end in the same call.
		/// </summary>
		private void OnRefreshRequested(object sender, EventArgs e)
		{
			CloseFormInstance(this);
		}
		private void OnTimerRefresh(object sender, EventArgs e)
		{
			CloseFormInstance(this);
		}
	}
}
