/*
 * The mailing window's fields and controls: the recipients with their status, the SMTP server with
 * the settings button, the subject, the formatting bar over the HTML editor, the attachments and
 * the saved drafts. The captions are set at Load by SetUpEditor.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

namespace htmlmail.csharp
{
    public partial class FormSendMail
    {
        internal Collections.OleDbStore LogStore = new Collections.OleDbStore();
        internal string LogSource = Collections.OleDbStore.DataSource;
        internal string TemplateFolder = Path.Combine(Application.StartupPath, "Templates");
        internal mshtml.IHTMLDocument2 htmlDocument;
        internal ArrayList attachments = new ArrayList();
        private bool isShown;
        private bool isDirty;
        private string smtpServer, smtpUser, smtpPassword, fromAddress;
        private int smtpPort, delay;
        private bool useAuth, useSsl;

        private bool IsShown { get => isShown; set => isShown = value; }

        private MenuStrip MenuStripMain;
        private ToolStripMenuItem MenuFile, MenuTools, MenuEdit, MenuSend, MenuExit, MenuHelp, MenuView;
        private Label LabelSmtpServer, LabelRecipient, LabelAttachment, LabelSubject;
        private Button ButtonBold, ButtonItalic, ButtonUnderline, ButtonColor, ButtonBrowse, ButtonPreview, ButtonSettings;
        private Button ButtonAddAttachment, ButtonRemoveAttachment, ButtonLoadDraft, ButtonSaveDraft;
        private TabControl TabControlEditor;
        private TabPage TabPageGeneral;
        internal ListView ListViewRecipients, ListViewAttachments;
        private ColumnHeader ColumnHeaderRecipient, ColumnHeaderStatus, ColumnHeaderName, ColumnHeaderSize;
        private GroupBox GroupBoxOptions;
        internal TextBox TextBoxSubject;
        internal AxSHDocVw.AxWebBrowser PreviewBrowser;
        private ColorDialog FontColorDialog;
        private OpenFileDialog AttachmentDialog;
        private SaveFileDialog SaveDraftDialog;
        private ComboBox ComboBoxFontName, ComboBoxFontSize, ComboBoxTemplates;

        public FormSendMail(bool option)
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            MenuStripMain = new MenuStrip();
            MenuFile = new ToolStripMenuItem();
            MenuSend = new ToolStripMenuItem();
            MenuExit = new ToolStripMenuItem();
            MenuTools = new ToolStripMenuItem();
            MenuEdit = new ToolStripMenuItem();
            MenuView = new ToolStripMenuItem();
            MenuHelp = new ToolStripMenuItem();
            MenuFile.DropDownItems.AddRange(new ToolStripItem[] { MenuSend, MenuExit });
            MenuStripMain.Items.AddRange(new ToolStripItem[] { MenuFile, MenuEdit, MenuView, MenuTools, MenuHelp });
            MenuSend.Click += OnSendClicked;
            MenuExit.Click += OnExitClicked;
            MenuTools.Click += OnConfigMenuClicked;
            MenuHelp.Click += (sender, e) => ShowAboutBox();

            LabelRecipient = new Label { Location = new System.Drawing.Point(8, 30), Size = new System.Drawing.Size(290, 18) };
            ColumnHeaderRecipient = new ColumnHeader { Width = 170, Text = "E-mail" };
            ColumnHeaderStatus = new ColumnHeader { Width = 200, Text = "Status" };
            ListViewRecipients = new ListView { Location = new System.Drawing.Point(8, 50), Size = new System.Drawing.Size(290, 420), View = View.Details, CheckBoxes = true, FullRowSelect = true, ShowItemToolTips = true };
            ListViewRecipients.Columns.AddRange(new ColumnHeader[] { ColumnHeaderRecipient, ColumnHeaderStatus });

            GroupBoxOptions = new GroupBox { Location = new System.Drawing.Point(8, 478), Size = new System.Drawing.Size(290, 80) };
            LabelSmtpServer = new Label { Location = new System.Drawing.Point(8, 22), Size = new System.Drawing.Size(274, 18) };
            ButtonSettings = new Button { Location = new System.Drawing.Point(8, 44), Size = new System.Drawing.Size(120, 26), Text = "SMTP..." };
            ButtonSettings.Click += OnSettingsClicked;
            GroupBoxOptions.Controls.AddRange(new Control[] { LabelSmtpServer, ButtonSettings });

            LabelSubject = new Label { Location = new System.Drawing.Point(310, 33), Size = new System.Drawing.Size(60, 18), Text = "Subject" };
            TextBoxSubject = new TextBox { Location = new System.Drawing.Point(372, 30), Size = new System.Drawing.Size(500, 22) };

            ButtonBold = new Button { Location = new System.Drawing.Point(310, 58), Size = new System.Drawing.Size(30, 26), Text = "B" };
            ButtonItalic = new Button { Location = new System.Drawing.Point(342, 58), Size = new System.Drawing.Size(30, 26), Text = "I" };
            ButtonUnderline = new Button { Location = new System.Drawing.Point(374, 58), Size = new System.Drawing.Size(30, 26) };
            ButtonColor = new Button { Location = new System.Drawing.Point(406, 58), Size = new System.Drawing.Size(30, 26), Text = "A" };
            ComboBoxFontName = new ComboBox { Location = new System.Drawing.Point(440, 60), Size = new System.Drawing.Size(160, 22), DropDownStyle = ComboBoxStyle.DropDownList };
            ComboBoxFontSize = new ComboBox { Location = new System.Drawing.Point(604, 60), Size = new System.Drawing.Size(60, 22), DropDownStyle = ComboBoxStyle.DropDownList };
            ButtonBrowse = new Button { Location = new System.Drawing.Point(668, 58), Size = new System.Drawing.Size(100, 26) };
            ButtonPreview = new Button { Location = new System.Drawing.Point(772, 58), Size = new System.Drawing.Size(100, 26) };
            ButtonBold.Click += OnBoldClicked;
            ButtonItalic.Click += OnItalicClicked;
            ButtonUnderline.Click += OnUnderlineClicked;
            ButtonColor.Click += ChooseColorAndApply;
            ComboBoxFontName.SelectionChangeCommitted += OnFontNameChosen;
            ComboBoxFontSize.SelectionChangeCommitted += OnFontSizeChosen;
            ButtonBrowse.Click += OnBrowseClicked;
            ButtonPreview.Click += OnPreviewClicked;

            PreviewBrowser = new AxSHDocVw.AxWebBrowser { Dock = DockStyle.Fill };
            PreviewBrowser.NavigateComplete2 += OnNavigateComplete;
            TabPageGeneral = new TabPage();
            TabPageGeneral.Controls.Add(PreviewBrowser);
            TabControlEditor = new TabControl { Location = new System.Drawing.Point(310, 90), Size = new System.Drawing.Size(562, 300) };
            TabControlEditor.TabPages.Add(TabPageGeneral);

            LabelAttachment = new Label { Location = new System.Drawing.Point(310, 396), Size = new System.Drawing.Size(300, 18) };
            ColumnHeaderName = new ColumnHeader { Width = 280 };
            ColumnHeaderSize = new ColumnHeader { Width = 100 };
            ListViewAttachments = new ListView { Location = new System.Drawing.Point(310, 416), Size = new System.Drawing.Size(420, 100), View = View.Details, FullRowSelect = true };
            ListViewAttachments.Columns.AddRange(new ColumnHeader[] { ColumnHeaderName, ColumnHeaderSize });
            ButtonAddAttachment = new Button { Location = new System.Drawing.Point(740, 416), Size = new System.Drawing.Size(132, 26) };
            ButtonRemoveAttachment = new Button { Location = new System.Drawing.Point(740, 446), Size = new System.Drawing.Size(132, 26) };
            ButtonAddAttachment.Click += OnAddAttachmentClicked;
            ButtonRemoveAttachment.Click += OnRemoveAttachmentClicked;

            ComboBoxTemplates = new ComboBox { Location = new System.Drawing.Point(310, 530), Size = new System.Drawing.Size(300, 22), DropDownStyle = ComboBoxStyle.DropDownList };
            ButtonLoadDraft = new Button { Location = new System.Drawing.Point(618, 528), Size = new System.Drawing.Size(120, 26) };
            ButtonSaveDraft = new Button { Location = new System.Drawing.Point(742, 528), Size = new System.Drawing.Size(130, 26) };
            ButtonLoadDraft.Click += OnLoadDraftClicked;
            ButtonSaveDraft.Click += OnSaveDraftClicked;

            FontColorDialog = new ColorDialog();
            AttachmentDialog = new OpenFileDialog();
            SaveDraftDialog = new SaveFileDialog { InitialDirectory = TemplateFolder, DefaultExt = "html", Filter = "HTML|*.html" };

            ClientSize = new System.Drawing.Size(880, 566);
            Controls.AddRange(new Control[] { LabelRecipient, ListViewRecipients, GroupBoxOptions, LabelSubject, TextBoxSubject,
                ButtonBold, ButtonItalic, ButtonUnderline, ButtonColor, ComboBoxFontName, ComboBoxFontSize, ButtonBrowse, ButtonPreview,
                TabControlEditor, LabelAttachment, ListViewAttachments, ButtonAddAttachment, ButtonRemoveAttachment,
                ComboBoxTemplates, ButtonLoadDraft, ButtonSaveDraft, MenuStripMain });
            MainMenuStrip = MenuStripMain;
            Name = "FormSendMail";
            Text = AppResources.LauncherHost.AppTitle;
            StartPosition = FormStartPosition.CenterScreen;
            Load += SetUpEditor;
            Shown += OnFormShown;
            FormClosing += OnFormClosingDisableSend;
            FormClosed += OnFormClosedDisconnect;
        }
    }
}
