/*
 * Builds the main window: the menu, the result list with its columns and the panel of buttons
 * above it, the side panel of counters and gauges, the bottom panel with the search box and the
 * category boxes, the engine panel (shown only with IsConfigLoaded), the dialogs and the timers,
 * and wires each handler to its event. Positions are fixed; the panels dock.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ComponentOwl.BetterListView;
using Timer = System.Windows.Forms.Timer;

namespace ContactExpress
{
    public partial class FormMain : Form
    {
        private static void Place(Control parent, Control child, string name, int x, int y, int width, int height)
        {
            child.Name = name;
            child.SetBounds(x, y, width, height);
            parent.Controls.Add(child);
        }

        private ToolStripMenuItem mailLogMenuItem;
        private ToolStripMenuItem blackListMenuItem;

        private void InitializeComponent()
        {
            components = new Container();
            menuStrip = new MenuStrip();
            statusStrip = new StatusStrip();
            listContextMenu = new ContextMenuStrip(components);
            iconList = new ImageList(components);
            statusIconList = new ImageList(components);
            flagImageList = new ImageList(components);
            saveFileDialog = new SaveFileDialog();
            importFileDialog = new OpenFileDialog();
            openFileDialog = new OpenFileDialog();
            folderDialog = new FolderBrowserDialog();
            timerDemonstration = new Timer(components);
            emailTimer = new Timer(components);
            emailTimer2 = new Timer(components);
            minuteTimer = new Timer(components);
            autoRefreshTimer = new Timer(components);
            progressTimer = new Timer(components);
            browserView = new WebBrowser();

            fileMenuItem = new ToolStripMenuItem();
            openMenuItem = new ToolStripMenuItem();
            importMenuItem = new ToolStripMenuItem();
            FirstMenuItem = new ToolStripMenuItem();
            SecondMenuItem = new ToolStripMenuItem();
            FirstSeparator = new ToolStripSeparator();
            menuItemSave = new ToolStripMenuItem();
            exportMenuItem = new ToolStripMenuItem();
            importMenuItem2 = new ToolStripMenuItem();
            exportSeparator = new ToolStripSeparator();
            exportAllMenuItem = new ToolStripMenuItem();
            SecondSeparator = new ToolStripSeparator();
            exitMenuItem = new ToolStripMenuItem();
            menuEdit = new ToolStripMenuItem();
            EditMenuItem = new ToolStripMenuItem();
            clearMenuItem = new ToolStripMenuItem();
            filterSeparator = new ToolStripSeparator();
            filterMenuItem = new ToolStripMenuItem();
            arrangeSeparator = new ToolStripSeparator();
            arrangeMenuItem = new ToolStripMenuItem();
            ThirdMenuItem = new ToolStripMenuItem();
            menuView = new ToolStripMenuItem();
            menuLog = new ToolStripMenuItem();
            debugSeparator = new ToolStripSeparator();
            debugMenuItem = new ToolStripMenuItem();
            mailLogMenuItem = new ToolStripMenuItem();
            blackListMenuItem = new ToolStripMenuItem();
            menuTools = new ToolStripMenuItem();
            menuSettings = new ToolStripMenuItem();
            languageMenuItem = new ToolStripMenuItem();
            menuTheme = new ToolStripMenuItem();
            stopSeparator = new ToolStripSeparator();
            stopMenuItem = new ToolStripMenuItem();
            menuWindow = new ToolStripMenuItem();
            editMenuItem = new ToolStripMenuItem();
            windowSeparator = new ToolStripSeparator();
            helpMenuItem = new ToolStripMenuItem();
            menuDocuments = new ToolStripMenuItem();
            helpSeparator = new ToolStripSeparator();
            menuUpdates = new ToolStripMenuItem();
            licenseSeparator = new ToolStripSeparator();
            licenseMenuItem = new ToolStripMenuItem();
            aboutMenuItem = new ToolStripMenuItem();
            contextSeparator = new ToolStripSeparator();

            bottomPanel2 = new Panel();
            listPanel = new Panel();
            sidePanel = new Panel();
            bottomPanel = new Panel();
            panelEngine = new Panel();
            emailPanel = new Panel();
            sitePanel = new Panel();
            progressPanel = new Panel();
            panelBing = new Panel();
            panelYahoo = new Panel();
            panelGoogle = new Panel();
            listViewEmail = new BetterListView();
            columnHeaderEmail = new BetterListViewColumnHeader();
            columnHeaderSite = new BetterListViewColumnHeader();
            keywordColumn = new BetterListViewColumnHeader();
            siteColumn = new BetterListViewColumnHeader();
            statusColumn = new BetterListViewColumnHeader();
            countColumn = new BetterListViewColumnHeader();
            pertinenceColumn = new BetterListViewColumnHeader();
            aGaugeEmailMinute = new AGauge();
            aGaugeSiteMinute = new AGauge();
            ((ISupportInitialize)listViewEmail).BeginInit();
            SuspendLayout();

            // Menu
            fileMenuItem.DropDownItems.AddRange(new ToolStripItem[] { openMenuItem, importMenuItem, FirstMenuItem, SecondMenuItem, FirstSeparator, menuItemSave, exportMenuItem, importMenuItem2, exportSeparator, exportAllMenuItem, SecondSeparator, exitMenuItem });
            menuEdit.DropDownItems.AddRange(new ToolStripItem[] { EditMenuItem, clearMenuItem, filterSeparator, filterMenuItem, arrangeSeparator, arrangeMenuItem, ThirdMenuItem });
            menuView.DropDownItems.AddRange(new ToolStripItem[] { menuLog, debugSeparator, debugMenuItem, mailLogMenuItem, blackListMenuItem });
            menuTools.DropDownItems.AddRange(new ToolStripItem[] { menuSettings, languageMenuItem, menuTheme, stopSeparator, stopMenuItem });
            menuWindow.DropDownItems.AddRange(new ToolStripItem[] { editMenuItem, windowSeparator });
            helpMenuItem.DropDownItems.AddRange(new ToolStripItem[] { menuDocuments, helpSeparator, menuUpdates, licenseSeparator, licenseMenuItem, aboutMenuItem });
            menuStrip.Items.AddRange(new ToolStripItem[] { fileMenuItem, menuEdit, menuView, menuTools, menuWindow, helpMenuItem });
            menuStrip.Name = "menuStrip";
            listContextMenu.Items.Add(contextSeparator);
            // Shown only once rows exist (UpdateControlStates(object, EventArgs), StartSearch,
            // ImportEmailsToList) or in the demo (menuLog, OnFormShown).
            menuItemSave.Visible = false;
            exportMenuItem.Visible = false;
            importMenuItem2.Visible = false;
            menuLog.Visible = false;
            importMenuItem.Click += OnImportClick;
            FirstMenuItem.Click += StartSearch;
            openMenuItem.Click += OnOpenFileMenuClick;
            exitMenuItem.Click += OnRefreshRequested;
            EditMenuItem.Click += ImportEmailsToList;
            stopMenuItem.Click += buttonStop_Click;
            menuDocuments.Click += OpenHelp;
            menuItemSave.Click += OnSaveMenuClick;
            clearMenuItem.Click += OnClearMenuClick;
            exportMenuItem.Click += OnExportMenuClick;
            aboutMenuItem.Click += (s, e) => AppResources.LauncherHost.ShowAboutBox();
            languageMenuItem.Click += OnLanguageMenuClick;
            // The archive window in its two modes, captioned with the title it gives itself.
            mailLogMenuItem.Text = ReadIniEntry(LookupByIndex(25454));
            mailLogMenuItem.Click += (s, e) => RunModalDialogOnce(new FormArchive(false));
            blackListMenuItem.Text = ReadIniEntry(LookupByIndex(25446));
            blackListMenuItem.Click += (s, e) => RunModalDialogOnce(new FormArchive(true));
            statusStrip.Name = "statusStrip";

            // Result list, and the panel of buttons that opens above it after an import
            Place(this, bottomPanel2, "bottomPanel2", 0, 24, 840, 598);
            bottomPanel2.Dock = DockStyle.Fill;
            Place(bottomPanel2, listPanel, "listPanel", 0, 0, 840, 40);
            listPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            listPanel.Visible = false;
            SetPanelBorderStyle(listPanel, BorderStyle.FixedSingle);
            Place(listPanel, buttonPause = new Button(), "buttonPause", 6, 6, 150, 27);
            Place(listPanel, buttonBrowse = new Button(), "buttonBrowse", 162, 6, 150, 27);
            buttonBrowse.Click += (s, e) => RunModalDialogOnce(new FormNavigateur());
            Place(listPanel, buttonOptions = new Button(), "buttonOptions", 318, 6, 150, 27);
            Place(bottomPanel2, listViewEmail, "listViewEmail", 0, 0, 840, 598);
            listViewEmail.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            listViewEmail.ContextMenuStrip = listContextMenu;
            columnHeaderEmail.Width = 500;
            columnHeaderSite.Width = 250;
            foreach (BetterListViewColumnHeader column in new[] { keywordColumn, siteColumn, statusColumn, countColumn, pertinenceColumn })
                column.Width = 100;
            listViewEmail.Columns.AddRange(new[] { columnHeaderEmail, columnHeaderSite, keywordColumn, siteColumn, statusColumn, countColumn, pertinenceColumn });
            SetListViewHeaderStyle(listViewEmail, BetterListViewHeaderStyle.Nonclickable);
            SetListViewLabelEditMode(listViewEmail, BetterListViewLabelEditMode.None);

            // Engine panel: queries, links and addresses of a running search
            Place(this, panelEngine, "panelEngine", 616, 24, 474, 598);
            panelEngine.Dock = DockStyle.Right;
            panelEngine.Visible = false;
            SetPanelBorderStyle(panelEngine, BorderStyle.FixedSingle);
            Place(panelEngine, engineListLabel = new Label(), "engineListLabel", 4, 2, 460, 16);
            engineListLabel.Text = "X";
            engineListLabel.TextAlign = ContentAlignment.MiddleRight;
            SetControlCursor(engineListLabel, GetHandCursor());
            engineListLabel.Click += HideEnginePanel;
            Label[] headers = { bingHeaderLabel = new Label(), yahooHeaderLabel = new Label(), googleHeaderLabel = new Label() };
            string[] headerNames = { "bingHeaderLabel", "yahooHeaderLabel", "googleHeaderLabel" };
            Label[] counters = { labelMotCleCompteurBing = new Label(), labelMotCleCompteurYahoo = new Label(), labelMotCleCompteurGoogle = new Label() };
            string[] counterNames = { "labelMotCleCompteurBing", "labelMotCleCompteurYahoo", "labelMotCleCompteurGoogle" };
            ListBox[][] engineLists =
            {
                new[] { listBox_Bing__Requette_Moteur = new ListBox(), listBoxMotCleBing = new ListBox(), listBoxUrlRechercheBing = new ListBox() },
                new[] { listBox_Yahoo__Requette_Moteur = new ListBox(), listBoxMotCleYahoo = new ListBox(), listBoxUrlRechercheYahoo = new ListBox() },
                new[] { listBox_Google__Requette_Moteur = new ListBox(), listBoxMotCleGoogle = new ListBox(), listBoxUrlRechercheGoogle = new ListBox() },
            };
            string[][] engineListNames =
            {
                new[] { "listBox_Bing__Requette_Moteur", "listBoxMotCleBing", "listBoxUrlRechercheBing" },
                new[] { "listBox_Yahoo__Requette_Moteur", "listBoxMotCleYahoo", "listBoxUrlRechercheYahoo" },
                new[] { "listBox_Google__Requette_Moteur", "listBoxMotCleGoogle", "listBoxUrlRechercheGoogle" },
            };
            for (int engine = 0; engine < 3; engine++)
            {
                int x = 4 + engine * 156;
                Place(panelEngine, headers[engine], headerNames[engine], x, 20, 100, 16);
                Place(panelEngine, counters[engine], counterNames[engine], x + 100, 20, 50, 16);
                for (int row = 0; row < 3; row++)
                    Place(panelEngine, engineLists[engine][row], engineListNames[engine][row], x, 38 + row * 104, 150, 100);
            }
            Place(panelEngine, keywordLabel = new Label(), "keywordLabel", 4, 352, 150, 16);
            Place(panelEngine, listBoxMotCle = new ListBox(), "listBoxMotCle", 4, 370, 150, 100);
            Place(panelEngine, listBoxMotCleRecherche = new ListBox(), "listBoxMotCleRecherche", 4, 474, 150, 100);
            Place(panelEngine, potentialUrlLabel = new Label(), "potentialUrlLabel", 160, 352, 150, 16);
            Place(panelEngine, listBoxUrlPotentiel = new ListBox(), "listBoxUrlPotentiel", 160, 370, 150, 100);
            Place(panelEngine, emailQueueLabel = new Label(), "emailQueueLabel", 160, 474, 150, 16);
            Place(panelEngine, listBoxEmailAttente = new ListBox(), "listBoxEmailAttente", 160, 492, 150, 100);
            Place(panelEngine, blackListLabel = new Label(), "blackListLabel", 316, 352, 150, 16);
            Place(panelEngine, listBoxURLBlackList = new ListBox(), "listBoxURLBlackList", 316, 370, 150, 100);
            Place(panelEngine, browserView, "browserView", 316, 474, 150, 100);
            browserView.Visible = false;

            // Side panel: counters, gauges, engine lamps and the robots' slots
            Place(this, sidePanel, "sidePanel", 0, 24, 250, 598);
            sidePanel.Dock = DockStyle.Left;
            Place(sidePanel, labelPerformanceTitle = new Label(), "labelPerformanceTitle", 8, 6, 234, 18);
            Place(sidePanel, label_Infos_Performance_Haute = new Label(), "label_Infos_Performance_Haute", 8, 26, 234, 18);
            Place(sidePanel, label_Infos_Performance_Moyenne = new Label(), "label_Infos_Performance_Moyenne", 8, 46, 234, 18);
            Place(sidePanel, labelPerformance = new Label(), "labelPerformance", 8, 66, 234, 18);
            Place(sidePanel, label_Infos_Url = new Label(), "label_Infos_Url", 8, 86, 234, 18);
            Place(sidePanel, label_Infos_Email_Site = new Label(), "label_Infos_Email_Site", 8, 106, 234, 18);
            Place(sidePanel, labelEmailTitle = new Label(), "labelEmailTitle", 8, 128, 234, 18);
            Place(sidePanel, emailPanel, "emailPanel", 8, 146, 234, 120);
            Place(emailPanel, aGaugeEmailMinute, "aGaugeEmailMinute", 0, 0, 234, 120);
            Place(sidePanel, labelSiteTitle = new Label(), "labelSiteTitle", 8, 270, 234, 18);
            Place(sidePanel, sitePanel, "sitePanel", 8, 288, 234, 120);
            Place(sitePanel, aGaugeSiteMinute, "aGaugeSiteMinute", 0, 0, 234, 120);
            foreach (AGauge gauge in new[] { aGaugeEmailMinute, aGaugeSiteMinute })
            {
                gauge.Dock = DockStyle.Fill;
                SetGaugeBaseArcColor(gauge, Color.Gray);
                SetGaugeBaseArcRadius(gauge, 48);
                SetGaugeBaseArcStart(gauge, 135);
                SetGaugeBaseArcSweep(gauge, 270);
                SetGaugeBaseArcWidth(gauge, 2);
                SetGaugeCenter(gauge, new Point(117, 66));
                SetGaugeMinValue(gauge, 0f);
                SetGaugeNeedleColor1(gauge, AGaugeNeedleColor.Gray);
                SetGaugeNeedleColor2(gauge, Color.DimGray);
                SetGaugeNeedleRadius(gauge, 44);
                SetGaugeNeedleType(gauge, NeedleType.Advance);
                SetGaugeNeedleWidth(gauge, 2);
                SetGaugeScaleLinesInterColor(gauge, Color.Red);
                SetGaugeScaleLinesInterInnerRadius(gauge, 46);
                SetGaugeScaleLinesInterOuterRadius(gauge, 54);
                SetGaugeScaleLinesInterWidth(gauge, 1);
                SetGaugeScaleLinesMajorColor(gauge, Color.Black);
                SetGaugeScaleLinesMajorInnerRadius(gauge, 48);
                SetGaugeScaleLinesMajorOuterRadius(gauge, 56);
                SetGaugeScaleLinesMajorWidth(gauge, 2);
                SetGaugeScaleLinesMinorColor(gauge, Color.Gray);
                SetGaugeScaleLinesMinorInnerRadius(gauge, 50);
                SetGaugeScaleLinesMinorOuterRadius(gauge, 54);
                SetGaugeScaleLinesMinorTicks(gauge, 9);
                SetGaugeScaleLinesMinorWidth(gauge, 1);
                SetGaugeScaleNumbersColor(gauge, Color.Black);
                SetGaugeScaleNumbersFormat(gauge, null);
                SetGaugeScaleNumbersRadius(gauge, 64);
                SetGaugeScaleNumbersRotation(gauge, 0);
                SetGaugeScaleNumbersStartScaleLine(gauge, 1);
                SetGaugeScaleNumbersStepScaleLines(gauge, 1);
            }
            Place(sidePanel, engineLabel = new Label(), "engineLabel", 8, 412, 234, 18);
            Place(sidePanel, panelBing, "panelBing", 8, 430, 74, 22);
            Place(sidePanel, panelYahoo, "panelYahoo", 88, 430, 74, 22);
            Place(sidePanel, panelGoogle, "panelGoogle", 168, 430, 74, 22);
            Place(panelBing, labelBingNbr = new Label(), "labelBingNbr", 2, 3, 70, 16);
            Place(panelYahoo, labelYahooNbr = new Label(), "labelYahooNbr", 2, 3, 70, 16);
            Place(panelGoogle, labelGoogleNbr = new Label(), "labelGoogleNbr", 2, 3, 70, 16);
            Panel[] slots = { panelRechercheEmail1 = new Panel(), panelRechercheEmail2 = new Panel(), panelRechercheEmail3 = new Panel(), panelRechercheEmail4 = new Panel(), panelRechercheEmail5 = new Panel(), panelRechercheEmail6 = new Panel(), panelRechercheEmail7 = new Panel(), panelRechercheEmail8 = new Panel(), panelRechercheEmail9 = new Panel(), panelRechercheEmail10 = new Panel() };
            for (int slot = 0; slot < slots.Length; slot++)
            {
                Place(sidePanel, slots[slot], "panelRechercheEmail" + (slot + 1), 8 + slot * 23, 456, 20, 14);
                SetPanelBorderStyle(slots[slot], BorderStyle.FixedSingle);
            }
            Place(sidePanel, labelTotal = new Label(), "labelTotal", 8, 474, 234, 18);
            Place(sidePanel, labelDuration = new Label(), "labelDuration", 8, 492, 234, 18);
            Place(sidePanel, progressPanel, "progressPanel", 8, 510, 234, 20);
            Place(progressPanel, labelSearchProgress = new Label(), "labelSearchProgress", 0, 2, 234, 16);
            Place(sidePanel, labelEmailBusy = new Label(), "labelEmailBusy", 8, 532, 234, 18);
            Place(sidePanel, intervalCaptionLabel = new Label(), "intervalCaptionLabel", 8, 550, 150, 18);
            Place(sidePanel, labelTimerIntervalEmail = new Label(), "labelTimerIntervalEmail", 160, 550, 80, 18);
            Place(sidePanel, urlCountLabel = new Label(), "urlCountLabel", 8, 568, 150, 18);
            Place(sidePanel, labelUrlNbrAnalyseCompteur = new Label(), "labelUrlNbrAnalyseCompteur", 160, 568, 80, 18);
            Place(sidePanel, keywordCountLabel = new Label(), "keywordCountLabel", 8, 586, 234, 18);

            // Bottom panel: the category boxes, the search box, the counter and the run buttons
            Place(this, bottomPanel, "bottomPanel", 0, 622, 1090, 96);
            bottomPanel.Dock = DockStyle.Bottom;
            CheckBox[] categories = { checkBoxBoldMatches = new CheckBox(), blackListCheckBox = new CheckBox(), checkBoxCheckedCount = new CheckBox(), checkBoxFilterDomain = new CheckBox(), checkBoxAutoScroll = new CheckBox(), autoStartCheckBox = new CheckBox(), checkBoxSearchSender = new CheckBox(), checkBoxSearchSubject = new CheckBox() };
            string[] categoryNames = { "checkBoxBoldMatches", "blackListCheckBox", "checkBoxCheckedCount", "checkBoxFilterDomain", "checkBoxAutoScroll", "autoStartCheckBox", "checkBoxSearchSender", "checkBoxSearchSubject" };
            EventHandler[] categoryHandlers = { OnBoldMatchesChanged, OnMatchCaseChanged, OnShowAllChanged, OnMatchWholeWordChanged, OnSearchBodyChanged, OnSearchDateChanged, OnSearchSenderChanged, OnSearchSubjectChanged };
            for (int box = 0; box < categories.Length; box++)
            {
                Place(bottomPanel, categories[box], categoryNames[box], 8 + box * 130, 6, 126, 22);
                AddCheckBoxCheckedChangedHandler(categories[box], categoryHandlers[box]);
            }
            Place(bottomPanel, searchTextBox = new TextBox(), "searchTextBox", 8, 36, 200, 22);
            searchTextBox.ForeColor = GetGrayColor();
            AddControlEnterHandler(searchTextBox, new EventHandler(ResetSearchText));
            AddControlKeyUpHandler(searchTextBox, new KeyEventHandler(HandleSearchKeyDown));
            AddControlKeyPressHandler(searchTextBox, new KeyPressEventHandler(HandleSearchKeyPress));
            AddControlTextChangedHandler(searchTextBox, new EventHandler(HandlePlaceholderEvent));
            AddControlLeaveHandler(searchTextBox, new EventHandler(HandleEmptyEvent));
            Place(bottomPanel, clearButton = new Button(), "clearButton", 212, 35, 80, 24);
            clearButton.Click += HandleSearchRequest;
            Place(bottomPanel, statusLabel = new Label(), "statusLabel", 296, 39, 110, 18);
            statusLabel.Visible = false;
            Place(bottomPanel, emailListLabel = new Label(), "emailListLabel", 410, 39, 80, 18);
            Place(bottomPanel, labelListViewEmail = new Label(), "labelListViewEmail", 494, 39, 60, 18);
            Place(bottomPanel, emailLabel = new Label(), "emailLabel", 558, 39, 80, 18);
            Place(bottomPanel, inputTextBox = new TextBox(), "inputTextBox", 642, 36, 140, 22);
            Place(bottomPanel, startButton = new Button(), "startButton", 788, 35, 100, 24);
            startButton.Click += RunSearch;
            Place(bottomPanel, buttonStop = new Button(), "buttonStop", 892, 35, 100, 24);
            buttonStop.Click += buttonStop_Click;
            Place(bottomPanel, labelFooter = new Label(), "labelFooter", 8, 70, 400, 18);
            Place(bottomPanel, labelHint = new Label(), "labelHint", 412, 70, 580, 18);
            foreach (Button button in new[] { buttonPause, buttonBrowse, buttonOptions, clearButton, startButton, buttonStop })
            {
                SetButtonFlatStyle(button, FlatStyle.Flat);
                SetFlatButtonBorderColor(GetFlatAppearance(button), Color.Black);
                SetFlatButtonMouseDownColor(GetFlatAppearance(button), Color.FromArgb(253, 67, 38));
                SetFlatButtonMouseOverColor(GetFlatAppearance(button), Color.FromArgb(253, 67, 38));
                SetControlCursor(button, GetHandCursor());
                SetButtonTextAlign(button, ContentAlignment.MiddleCenter);
            }
            Controls.Add(statusStrip);
            Controls.Add(menuStrip);
            MainMenuStrip = menuStrip;

            // Dialogs and timers
            importFileDialog.FileOk += openFileDialogImporter_FileOk;
            openFileDialog.FileOk += OnOpenFileDialogFileOk;
            progressTimer.Interval = 100;
            progressTimer.Tick += UpdateControlStates;
            autoRefreshTimer.Interval = 100;
            autoRefreshTimer.Tick += ProcessSelectedFile;
            emailTimer.Interval = 1000;
            emailTimer.Tick += OnRefreshTimerTick;
            // The demo's run time: OnFormShown starts it when not licensed, and its tick closes
            // the window.
            timerDemonstration.Interval = 900000;
            timerDemonstration.Tick += OnTimerRefresh;

            // The form
            SetContainerAutoScaleDimensions(this, new SizeF(6f, 13f));
            SetContainerAutoScaleMode(this, AutoScaleMode.Font);
            SetFormClientSize(this, new Size(1090, 740));
            SetFormStartPosition(this, FormStartPosition.CenterScreen);
            SetControlName(this, "FormMain");
            AddFormLoadHandler(this, new EventHandler(OnResizeLayout));
            AddFormShownHandler(this, new EventHandler(OnFormShown));
            AddFormClosingHandler(this, new FormClosingEventHandler(OnFormClosing));
            AddControlResizeHandler(this, new EventHandler(UpdateLayout));
            EndInitComponent(listViewEmail);
            ResumeFormLayout(this, false);
            PerformFormLayout(this);
        }
    }
}
