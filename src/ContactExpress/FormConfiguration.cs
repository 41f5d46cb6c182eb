/*
 * Collects the keyword list, category and match mode for a search and hands them to the main form,
 * which is cast to WordFilter wherever shared state is read or written. Typed text is lowercased,
 * stripped of accents, filtered to an allowed character set, rated through FormAnalyseGauge and
 * added to listViewWords with a colour and an icon, and clicking a listed word removes it.
 * Changing the category resets the words and the geographic filter and fetches a new Source from
 * SettingsStore. Save writes the category to an INI file, copies each word into Keywords,
 * stores the track bar as Mode and sets IsInitialized, which Load had cleared. When the launcher
 * is navigating, Shown fills the form from LauncherHost and saves without user input.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AppResources;
using Configuration;
using Lookup;
using Org.Mentalis.Files;
using StringListing;

namespace ContactExpress
{
    public partial class FormConfiguration : Form
    {
        /// <summary>
        /// Static, so every FormConfiguration shares one instance; Load reads the category names
        /// from it, while the category handler creates its own SettingsStore for lookups.
        /// </summary>
        private static SettingsStore settingsStore = new SettingsStore();
        /// <summary>
        /// The category text seen last; the category handler compares against it so that words and
        /// filters are reset only when the category really changes.
        /// </summary>
        private string lastSelection;
        /// <summary>
        /// The cap on listed words, read by the counter text, by KeyPress and TextChanged to stop
        /// adding, and by Enter to decide whether Add may be enabled.
        /// </summary>
        private int maxWords;

        private IContainer components;
        private Label labelCount;
        private TextBox textBoxWord;
        /// <summary>
        /// Clicking an entry selects it, and the selection handler removes it at once, so this list
        /// both shows the words and deletes them.
        /// </summary>
        private ListView listViewWords;
        private Button buttonAdd;
        private GroupBox groupBoxHelp;
        private Label labelHelp;
        private ImageList imageListRatings;
        /// <summary>
        /// Gets focus on Load; whatever is typed into it is copied straight into textBoxWord.
        /// </summary>
        private TextBox textBoxRelay;
        private Button buttonSave;
        private PictureBox pictureBoxHint;
        private Button buttonGeo;
        private Label labelHeader;
        private Label labelCategory;
        private ComboBox comboBoxCategory;
        private Label labelLegendWhite;
        private Panel panelSeparator;
        /// <summary>
        /// Ranges from 0 to 4 and starts at 2; its value becomes the main form's Mode on save.
        /// </summary>
        private TrackBar trackBarMode;
        private Label labelModeTitle;
        private Label labelLegendKhaki;
        private Label labelLegendGreen;
        private ColumnHeader columnHeaderWord;

        /// <summary>
        /// The fields are set before InitializeComponent, so maxWords is already 20 when the
        /// TextChanged raised by the designer's Text assignment runs.
        /// </summary>
        public FormConfiguration()
        {
            lastSelection = string.Empty;
            maxWords = 20;
            Startup.StartupHelper.PrepareForm(this);
            InitializeComponent();
        }

        /// <summary>
        /// Resolves a numeric id to text through StringResources; every caption, key and comparison
        /// value in the form comes through here.
        /// </summary>
        private static string LookupResourceString(int id)
        {
            return (string)StringResources.GetString(id);
        }

        /// <summary>
        /// Returns what LauncherHost.ReadIniEntry gives for the looked-up text; most captions pass
        /// through it.
        /// </summary>
        private static string TranslateText(string text)
        {
            return (string)LauncherHost.ReadIniEntry(text);
        }

        /// <summary>
        /// A two-part lookup through LauncherHost.ReadIniValue, called with a form name and a key.
        /// </summary>
        private static string ReadIniValue(string name, string key)
        {
            return (string)LauncherHost.ReadIniValue(name, key);
        }

        /// <summary>
        /// Handles Add clicks and is also called from KeyPress, Save and Shown; it rejects blank or
        /// placeholder input, folds and filters the text, skips duplicates, rates the word, appends
        /// it, and then refreshes Save and the counter.
        /// </summary>
        private void AddWord(object sender, EventArgs e)
        {
            StringBuilder folded;
            string allowed, word, foldedText;
            int i;
            char[] chars;
            bool exists;
            FormAnalyseGauge analyse;
            int imageIndex;
            Color backColor;

            // A gray fore colour marks placeholder text, so it counts as empty; the box then
            // flashes red for about 200 ms (ten 20 ms sleeps), with DoEvents letting it repaint.
            if (textBoxWord.Text.Trim().Length <= 0 || textBoxWord.ForeColor == Color.Gray)
            {
                textBoxWord.Clear();
                textBoxWord.BackColor = Color.Red;
                for (int flash = 0; flash != 10; flash++)
                {
                    Thread.Sleep(20);
                    Application.DoEvents();
                }
                textBoxWord.BackColor = Color.White;
                textBoxWord.Select();
                textBoxWord.Focus();
                return;
            }

            // Without the service running, at most two words may be listed; this check comes
            // before any folding, so a third attempt is refused even when it would be a duplicate.
            if (!LauncherHost.IsServiceRunning && listViewWords.Items.Count >= 2)
            {
                MessageBox.Show(TranslateText(LookupResourceString(54602)), LauncherHost.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // Lowercasing first means only lowercase accented letters need cases; for example "
            // Café " becomes "café" and then "cafe".
            chars = textBoxWord.Text.Trim().ToLower().ToCharArray();
            folded = new StringBuilder();
            for (i = 0; i < chars.Length; i++)
            {
                switch (chars[i])
                {
                    case 'à':
                    case 'á':
                    case 'â':
                    case 'ã':
                    case 'ä':
                    case 'å':
                        folded.Append('a');
                        break;
                    case 'è':
                    case 'é':
                    case 'ê':
                    case 'ë':
                        folded.Append('e');
                        break;
                    case 'ì':
                    case 'í':
                    case 'î':
                    case 'ï':
                        folded.Append('i');
                        break;
                    case 'ò':
                    case 'ó':
                    case 'ô':
                    case 'õ':
                    case 'ö':
                        folded.Append('o');
                        break;
                    case 'ù':
                    case 'ú':
                    case 'û':
                    case 'ü':
                        folded.Append('u');
                        break;
                    case 'ý':
                    case 'ÿ':
                        folded.Append('y');
                        break;
                    case 'ç':
                        folded.Append('c');
                        break;
                    case 'ñ':
                        folded.Append('n');
                        break;
                    case '\n':
                        folded.Append(' ');
                        break;
                    default:
                        folded.Append(chars[i]);
                        break;
                }
            }

            foldedText = folded.ToString();
            // Only characters found in this looked-up set survive. A word made wholly of other
            // characters ends up empty and is not added, though Save and the counter are still
            // refreshed.
            allowed = LookupResourceString(54614);
            word = string.Empty;
            for (i = 0; i < foldedText.Length; i++)
            {
                if (allowed.Contains(foldedText[i].ToString()))
                    word = word + foldedText[i];
            }
            word = word.Trim();

            if (word != string.Empty)
            {
                exists = false;
                // The comparison is exact on folded text, so "Café" typed after "cafe" matches the
                // existing entry and is ignored.
                foreach (ListViewItem item in listViewWords.Items)
                {
                    if (item.Text == word)
                    {
                        exists = true;
                        break;
                    }
                }

                if (!exists)
                {
                    analyse = new FormAnalyseGauge(word);
                    // While navigating, the word is accepted without the gauge dialog and keeps
                    // whatever AnalyseBilan already holds; without the proxy it is accepted with
                    // rating 2; otherwise the user sees the gauge, and AnalyseAjout decides
                    // whether the word is added.
                    if (LauncherHost.IsNavigating)
                    {
                        analyse.AnalyseAjout = true;
                    }
                    else if (!LauncherHost.UseProxy)
                    {
                        analyse.AnalyseAjout = true;
                        analyse.AnalyseBilan = 2;
                    }
                    else
                    {
                        analyse.ShowDialog();
                    }

                    if (analyse.AnalyseAjout)
                    {
                        // The rating picks the icon and row colour: 2 gives icon 3 on light green,
                        // 1 gives icon 4 on khaki, 0 gives icon 5 on white, and any other value
                        // gives icon 0 on white. These colours match the three legend labels.
                        imageIndex = 0;
                        backColor = Color.White;
                        if (analyse.AnalyseBilan == 2)
                        {
                            imageIndex = 3;
                            backColor = Color.FromArgb(144, 238, 144);
                        }
                        else if (analyse.AnalyseBilan == 1)
                        {
                            imageIndex = 4;
                            backColor = Color.FromArgb(240, 230, 140);
                        }
                        else if (analyse.AnalyseBilan == 0)
                        {
                            imageIndex = 5;
                        }

                        ListViewItem newItem = new ListViewItem();
                        newItem.BackColor = backColor;
                        newItem.Text = word;
                        newItem.ImageIndex = imageIndex;
                        listViewWords.Items.Add(newItem);
                        pictureBoxHint.Visible = false;
                    }
                }

                // The box is cleared whenever the filtered word is non-empty, even when it was a
                // duplicate or the gauge declined it.
                textBoxWord.Text = string.Empty;
            }

            UpdateSaveButton();
            // The counter is assembled from looked-up fragments around the current count and
            // maxWords, for example 3 and 20.
            labelCount.Text = ReadIniValue(Name, LookupResourceString(9138)) + LookupResourceString(22654) + listViewWords.Items.Count.ToString() + LookupResourceString(8496) + maxWords.ToString() + LookupResourceString(8786);

            // Focus returns to the entry box only while more words fit; at the cap it stays where
            // it is.
            if (listViewWords.Items.Count < maxWords)
            {
                textBoxWord.Select();
                return;
            }

            pictureBoxHint.Visible = false;
        }

        private void UpdateSaveButton()
        {
            if (listViewWords.Items.Count > 0)
                buttonSave.Enabled = true;
            else
                buttonSave.Enabled = false;
        }

        /// <summary>
        /// Once the list holds maxWords entries, typing disables Add; textBoxWord_Enter is where
        /// Add is turned back on.
        /// </summary>
        private void textBoxWord_TextChanged(object sender, EventArgs e)
        {
            if (listViewWords.Items.Count >= maxWords)
            {
                buttonAdd.Enabled = false;
                return;
            }
        }

        private void listViewWords_ItemActivate(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Any selection removes the selected row; DoEvents and a 100 ms pause let the highlight
        /// paint before the row disappears, and then Save and the counter are refreshed.
        /// </summary>
        private void listViewWords_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listViewWords.SelectedItems.Count > 0)
            {
                Application.DoEvents();
                Thread.Sleep(100);
                listViewWords.Items.RemoveAt(listViewWords.SelectedItems[0].Index);

                UpdateSaveButton();
                labelCount.Text = ReadIniValue(Name, LookupResourceString(9138)) + LookupResourceString(22654) + listViewWords.Items.Count.ToString() + LookupResourceString(8496) + maxWords.ToString() + LookupResourceString(8786);
            }
        }

        /// <summary>
        /// When the list is full, keys are ignored here. Otherwise Enter with an empty box and at
        /// least one word saves, any other Enter adds the typed word, and Handled stops further
        /// processing of the key.
        /// </summary>
        private void textBoxWord_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (listViewWords.Items.Count >= maxWords)
                return;

            if (e.KeyChar != '\r')
                return;

            if (listViewWords.Items.Count > 0 && textBoxWord.Text.Trim().Length == 0)
                buttonSave_Click(this, new EventArgs());
            else
                AddWord(this, new EventArgs());

            e.Handled = true;
        }

        /// <summary>
        /// Clears the main form's state first, leaving IsInitialized false until Save sets it and
        /// dropping earlier keywords, places and strictness. It then sets the captions, fills the
        /// categories and preselects one from LauncherHost.CurrentPage.
        /// </summary>
        private void FormConfiguration_Load(object sender, EventArgs e)
        {
            ((WordFilter)LauncherHost.PrimaryForm).IsInitialized = false;
            Text = LauncherHost.AppTitle;
            Name = LookupResourceString(54786);
            // The relay box takes focus, so the first keys typed land there and are forwarded into
            // textBoxWord.
            textBoxRelay.Select();
            textBoxRelay.Focus();

            textBoxWord.Text = ReadIniValue(Name, LookupResourceString(9146));
            labelHelp.Text = ReadIniValue(Name, LookupResourceString(9154));
            buttonSave.Text = TranslateText(LookupResourceString(54826)) + LookupResourceString(54838);
            buttonAdd.Text = LookupResourceString(37240) + TranslateText(LookupResourceString(9284));
            buttonGeo.Text = TranslateText(LookupResourceString(54848));
            labelCount.Text = ReadIniValue(LookupResourceString(54786), LookupResourceString(9138));
            labelCategory.Text = ReadIniValue(LookupResourceString(54860), LookupResourceString(14546));
            labelLegendWhite.Text = TranslateText(LookupResourceString(54898));
            labelLegendGreen.Text = TranslateText(LookupResourceString(54910));
            labelLegendKhaki.Text = TranslateText(LookupResourceString(54922));
            labelModeTitle.Text = TranslateText(LookupResourceString(54934));
            labelHeader.Text = TranslateText(LookupResourceString(54946));

            ((WordFilter)LauncherHost.PrimaryForm).Places.Clear();
            ((WordFilter)LauncherHost.PrimaryForm).Keywords.Clear();
            comboBoxCategory.Items.AddRange((object[])settingsStore.GetSecondColumns());
            ((WordFilter)LauncherHost.PrimaryForm).IsStrict = false;

            // Each of three page values maps to its own category; for any other page no category
            // is preselected.
            if (LauncherHost.CurrentPage == LookupResourceString(13932))
                comboBoxCategory.Text = LookupResourceString(35480);
            if (LauncherHost.CurrentPage == LookupResourceString(14000))
                comboBoxCategory.Text = LookupResourceString(54958);
            if (LauncherHost.CurrentPage == LookupResourceString(14068))
                comboBoxCategory.Text = LookupResourceString(54974);

            lastSelection = comboBoxCategory.Text;
        }

        /// <summary>
        /// The first focus removes the gray placeholder and switches to black text; Add is enabled
        /// only when real text is present and the list is below maxWords.
        /// </summary>
        private void textBoxWord_Enter(object sender, EventArgs e)
        {
            if (textBoxWord.ForeColor == Color.Gray)
            {
                textBoxWord.ForeColor = Color.Black;
                textBoxWord.Text = string.Empty;
            }

            if (textBoxWord.Text.Trim().Length != 0 && listViewWords.Items.Count < maxWords)
                buttonAdd.Enabled = true;
        }

        /// <summary>
        /// Focus is set first so that textBoxWord_Enter can drop the placeholder before the relayed
        /// text is written; the caret then moves to the end.
        /// </summary>
        private void textBoxRelay_TextChanged(object sender, EventArgs e)
        {
            textBoxWord.Focus();
            textBoxWord.Text = textBoxRelay.Text.Trim();
            textBoxWord.Select(textBoxWord.Text.Length, 1);
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            // The main form's Result, which holds the chosen category, is written to an INI file
            // in the startup folder unless the upper-cased machine name equals a looked-up value.
            if (Environment.MachineName.ToUpper() != LookupResourceString(55004))
            {
                IniReader iniSettings = new IniReader(Application.StartupPath + LookupResourceString(35338));
                iniSettings.Section = LookupResourceString(38328);
                iniSettings.Write(LookupResourceString(55024), ((WordFilter)LauncherHost.PrimaryForm).Result);
            }

            // If nothing is listed yet but addable text is waiting, this click adds that word
            // instead of saving, and a second Save is needed to finish.
            if (listViewWords.Items.Count == 0 && textBoxWord.Text.Trim().Length > 0 && buttonAdd.Enabled)
            {
                AddWord(this, new EventArgs());
                return;
            }

            if (listViewWords.Items.Count == 0)
            {
                MessageBox.Show(ReadIniValue(LookupResourceString(54786), LookupResourceString(9170)), LauncherHost.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                textBoxWord.Focus();
                textBoxWord.Select();
                return;
            }

            // Each word is lowercased and folded again by FoldToAscii, and only words longer than
            // two characters are kept, so "ab" is dropped while "abc" goes into Keywords.
            foreach (ListViewItem item in listViewWords.Items)
            {
                string word = item.Text.ToLower();
                word = ((WordFilter)LauncherHost.PrimaryForm).FoldToAscii(word);
                if (word.Length > 2)
                    ((WordFilter)LauncherHost.PrimaryForm).Keywords.Add(word);
            }

            ((WordFilter)LauncherHost.PrimaryForm).Mode = trackBarMode.Value;
            ((WordFilter)LauncherHost.PrimaryForm).IsInitialized = true;
            Close();
        }

        /// <summary>
        /// Add shows a red background while enabled and a whitesmoke one while disabled, which
        /// replaces the designer colour the first time Enabled changes.
        /// </summary>
        private void buttonAdd_EnabledChanged(object sender, EventArgs e)
        {
            if (buttonAdd.Enabled)
                buttonAdd.BackColor = Color.FromArgb(232, 79, 60);
            else
                buttonAdd.BackColor = Color.WhiteSmoke;
        }

        /// <summary>
        /// The first click sets IsEnabled and asks for confirmation. Cancelling skips the filter,
        /// but IsEnabled stays true, so later clicks open the filter without asking.
        /// </summary>
        private void buttonGeo_Click(object sender, EventArgs e)
        {
            if (!LauncherHost.IsEnabled)
            {
                LauncherHost.IsEnabled = true;
                if (MessageBox.Show(TranslateText(LookupResourceString(55054)), LauncherHost.AppTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) != DialogResult.OK)
                    return;
            }

            new FormGeo().ShowDialog();

            // After the modal filter closes, the number of places is appended to the
            // caption between looked-up fragments.
            if (((WordFilter)LauncherHost.PrimaryForm).Places.Count > 0)
                buttonGeo.Text = TranslateText(LookupResourceString(54848)) + LookupResourceString(22654) + ((WordFilter)LauncherHost.PrimaryForm).Places.Count.ToString() + LookupResourceString(8786);
            else
                buttonGeo.Text = TranslateText(LookupResourceString(54848));
        }

        /// <summary>
        /// Raised on every category change, including the ones made when Load or Shown set the
        /// text.
        /// </summary>
        private void comboBoxCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new category discards everything tied to the old one: places,
            // strictness, listed words and keywords, the Save button and the counter.
            if (comboBoxCategory.Text != lastSelection)
            {
                ((WordFilter)LauncherHost.PrimaryForm).Places.Clear();
                ((WordFilter)LauncherHost.PrimaryForm).IsStrict = false;
                buttonGeo.Text = TranslateText(LookupResourceString(54848));
                listViewWords.Items.Clear();
                ((WordFilter)LauncherHost.PrimaryForm).Keywords.Clear();
                buttonSave.Enabled = false;
                labelCount.Text = ReadIniValue(LookupResourceString(54786), LookupResourceString(9138));
            }

            ((WordFilter)LauncherHost.PrimaryForm).Result = comboBoxCategory.Text;

            // Source is looked up from a fresh SettingsStore, keyed by the category just stored in
            // Result.
            SettingsStore store = new SettingsStore();
            ((WordFilter)LauncherHost.PrimaryForm).Source = store.FindKeyContaining(((WordFilter)LauncherHost.PrimaryForm).Result);

            if (store.FindKeyContaining(comboBoxCategory.Text).Contains(LookupResourceString(55064)))
            {
                comboBoxCategory.Text = lastSelection;
                return;
            }

            lastSelection = comboBoxCategory.Text;
        }

        private void comboBoxCategory_SelectionChangeCommitted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs only when LauncherHost.IsNavigating is set; it fills the form from LauncherHost
        /// values and ends by calling Save, which closes the form.
        /// </summary>
        private void FormConfiguration_Shown(object sender, EventArgs e)
        {
            if (!LauncherHost.IsNavigating)
                return;

            comboBoxCategory.Text = LauncherHost.ErrorPrefix;
            // A black fore colour stops AddWord from treating the injected text as placeholder.
            textBoxWord.ForeColor = Color.Black;

            // Up to two words come from LabelText and StatusText, and AddWord skips the gauge
            // dialog in this mode.
            if (LauncherHost.LabelText != "")
            {
                textBoxWord.Text = LauncherHost.LabelText;
                AddWord(this, new EventArgs());
            }

            if (LauncherHost.StatusText != "")
            {
                textBoxWord.Text = LauncherHost.StatusText;
                AddWord(this, new EventArgs());
            }

            // The track bar accepts only 0 to 4, and any other value makes TrackBar throw
            // ArgumentOutOfRangeException.
            trackBarMode.Value = LauncherHost.RetryCount;

            if (LauncherHost.ShowGeoFilter)
                new FormGeo().ShowDialog();

            // Nonzero values are copied across LauncherHost properties before saving; a zero
            // leaves the targets unchanged.
            if (LauncherHost.DelayMs != 0)
            {
                LauncherHost.BufferSize = LauncherHost.DelayMs;
                LauncherHost.SessionMinutes = LauncherHost.DelayMs;
            }

            if (LauncherHost.TimeoutSeconds != 0)
                LauncherHost.ExpiryDays = LauncherHost.TimeoutSeconds;

            buttonSave_Click(this, new EventArgs());
        }

        /// <summary>
        /// Releases components, which owns imageListRatings.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. Behaviour set here includes the 25-character limit and gray
        /// placeholder on textBoxWord, one-click activation on the word list, a 0 to 4 track bar
        /// starting at 2, a drop-down-only category box, and the six rating icons at indices 0 to
        /// 5.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormConfiguration));
            labelCount = new Label();
            textBoxWord = new TextBox();
            listViewWords = new ListView();
            columnHeaderWord = new ColumnHeader();
            imageListRatings = new ImageList(components);
            buttonAdd = new Button();
            groupBoxHelp = new GroupBox();
            labelHelp = new Label();
            textBoxRelay = new TextBox();
            buttonSave = new Button();
            pictureBoxHint = new PictureBox();
            buttonGeo = new Button();
            labelHeader = new Label();
            labelCategory = new Label();
            comboBoxCategory = new ComboBox();
            labelLegendWhite = new Label();
            panelSeparator = new Panel();
            trackBarMode = new TrackBar();
            labelModeTitle = new Label();
            labelLegendKhaki = new Label();
            labelLegendGreen = new Label();
            groupBoxHelp.SuspendLayout();
            ((ISupportInitialize)pictureBoxHint).BeginInit();
            ((ISupportInitialize)trackBarMode).BeginInit();
            SuspendLayout();

            labelCount.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            labelCount.BackColor = Color.FromArgb(37, 39, 43);
            labelCount.Font = new Font(LookupResourceString(50), 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelCount.ForeColor = Color.White;
            labelCount.ImageAlign = ContentAlignment.MiddleLeft;
            labelCount.Location = new Point(0, 89);
            labelCount.Name = LookupResourceString(24330);
            labelCount.Size = new Size(493, 23);
            labelCount.TabIndex = 0;
            labelCount.Text = LookupResourceString(55086);
            labelCount.TextAlign = ContentAlignment.MiddleCenter;

            textBoxWord.Font = new Font(LookupResourceString(50), 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            textBoxWord.ForeColor = Color.Gray;
            textBoxWord.Location = new Point(12, 130);
            textBoxWord.MaxLength = 25;
            textBoxWord.Name = LookupResourceString(55128);
            textBoxWord.Size = new Size(166, 22);
            textBoxWord.TabIndex = 0;
            textBoxWord.Text = LookupResourceString(55156);
            textBoxWord.TextChanged += new EventHandler(textBoxWord_TextChanged);
            textBoxWord.Enter += new EventHandler(textBoxWord_Enter);
            textBoxWord.KeyPress += new KeyPressEventHandler(textBoxWord_KeyPress);

            listViewWords.Activation = ItemActivation.OneClick;
            listViewWords.BorderStyle = BorderStyle.FixedSingle;
            listViewWords.Columns.AddRange(new ColumnHeader[] { columnHeaderWord });
            listViewWords.Font = new Font(LookupResourceString(50), 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            listViewWords.ForeColor = Color.Black;
            listViewWords.FullRowSelect = true;
            listViewWords.Location = new Point(295, 128);
            listViewWords.Name = LookupResourceString(55194);
            listViewWords.Size = new Size(187, 182);
            listViewWords.SmallImageList = imageListRatings;
            listViewWords.TabIndex = 3;
            listViewWords.UseCompatibleStateImageBehavior = false;
            listViewWords.View = View.List;
            listViewWords.ItemActivate += new EventHandler(listViewWords_ItemActivate);
            listViewWords.SelectedIndexChanged += new EventHandler(listViewWords_SelectedIndexChanged);

            columnHeaderWord.Width = 185;

            imageListRatings.ImageStream = (ImageListStreamer)resources.GetObject(LookupResourceString(28390));
            imageListRatings.TransparentColor = Color.Transparent;
            imageListRatings.Images.SetKeyName(0, LookupResourceString(37478));
            imageListRatings.Images.SetKeyName(1, LookupResourceString(37502));
            imageListRatings.Images.SetKeyName(2, LookupResourceString(55224));
            imageListRatings.Images.SetKeyName(3, LookupResourceString(55268));
            imageListRatings.Images.SetKeyName(4, LookupResourceString(55326));
            imageListRatings.Images.SetKeyName(5, LookupResourceString(55386));

            buttonAdd.BackColor = Color.FromArgb(253, 67, 38);
            buttonAdd.Cursor = Cursors.Hand;
            buttonAdd.FlatAppearance.BorderColor = Color.Black;
            buttonAdd.FlatAppearance.MouseDownBackColor = Color.FromArgb(253, 67, 38);
            buttonAdd.FlatAppearance.MouseOverBackColor = Color.FromArgb(253, 67, 38);
            buttonAdd.FlatStyle = FlatStyle.Flat;
            buttonAdd.Font = new Font(LookupResourceString(50), 9.75f);
            buttonAdd.ForeColor = Color.White;
            buttonAdd.Location = new Point(184, 128);
            buttonAdd.Name = LookupResourceString(55440);
            buttonAdd.Size = new Size(105, 27);
            buttonAdd.TabIndex = 2;
            buttonAdd.Text = LookupResourceString(38006);
            buttonAdd.UseVisualStyleBackColor = false;
            buttonAdd.EnabledChanged += new EventHandler(buttonAdd_EnabledChanged);
            buttonAdd.Click += new EventHandler(AddWord);

            groupBoxHelp.Controls.Add(labelHelp);
            groupBoxHelp.Location = new Point(13, 161);
            groupBoxHelp.Name = LookupResourceString(24878);
            groupBoxHelp.Size = new Size(276, 149);
            groupBoxHelp.TabIndex = 4;
            groupBoxHelp.TabStop = false;

            labelHelp.Font = new Font(LookupResourceString(50), 9.75f);
            labelHelp.Location = new Point(4, 12);
            labelHelp.Name = LookupResourceString(37700);
            labelHelp.Size = new Size(263, 134);
            labelHelp.TabIndex = 0;
            labelHelp.Text = LookupResourceString(55472);

            textBoxRelay.Location = new Point(330, 136);
            textBoxRelay.Name = LookupResourceString(4852);
            textBoxRelay.Size = new Size(100, 20);
            textBoxRelay.TabIndex = 8;
            textBoxRelay.TextChanged += new EventHandler(textBoxRelay_TextChanged);

            buttonSave.BackColor = Color.FromArgb(37, 39, 43);
            buttonSave.Cursor = Cursors.Hand;
            buttonSave.FlatAppearance.BorderColor = Color.Black;
            buttonSave.FlatAppearance.MouseDownBackColor = Color.FromArgb(253, 67, 38);
            buttonSave.FlatAppearance.MouseOverBackColor = Color.FromArgb(253, 67, 38);
            buttonSave.FlatStyle = FlatStyle.Flat;
            buttonSave.Font = new Font(LookupResourceString(50), 9.75f);
            buttonSave.ForeColor = Color.White;
            buttonSave.Location = new Point(295, 450);
            buttonSave.Name = LookupResourceString(38028);
            buttonSave.Size = new Size(187, 27);
            buttonSave.TabIndex = 6;
            buttonSave.Text = LookupResourceString(55740);
            buttonSave.UseVisualStyleBackColor = false;
            buttonSave.Click += new EventHandler(buttonSave_Click);

            pictureBoxHint.BackColor = Color.White;
            pictureBoxHint.Image = (Image)resources.GetObject(LookupResourceString(38052));
            pictureBoxHint.Location = new Point(364, 192);
            pictureBoxHint.Name = LookupResourceString(38108);
            pictureBoxHint.Size = new Size(48, 48);
            pictureBoxHint.SizeMode = PictureBoxSizeMode.AutoSize;
            pictureBoxHint.TabIndex = 16;
            pictureBoxHint.TabStop = false;

            buttonGeo.BackColor = Color.FromArgb(37, 39, 43);
            buttonGeo.Cursor = Cursors.Hand;
            buttonGeo.FlatAppearance.BorderColor = Color.Black;
            buttonGeo.FlatAppearance.MouseDownBackColor = Color.FromArgb(253, 67, 38);
            buttonGeo.FlatAppearance.MouseOverBackColor = Color.FromArgb(253, 67, 38);
            buttonGeo.FlatStyle = FlatStyle.Flat;
            buttonGeo.Font = new Font(LookupResourceString(50), 9.75f);
            buttonGeo.ForeColor = Color.White;
            buttonGeo.Location = new Point(371, 43);
            buttonGeo.Name = LookupResourceString(55790);
            buttonGeo.Size = new Size(91, 27);
            buttonGeo.TabIndex = 4;
            buttonGeo.Text = LookupResourceString(55818);
            buttonGeo.UseVisualStyleBackColor = false;
            buttonGeo.Click += new EventHandler(buttonGeo_Click);

            labelHeader.BackColor = Color.FromArgb(37, 39, 43);
            labelHeader.Dock = DockStyle.Top;
            labelHeader.Font = new Font(LookupResourceString(50), 12f);
            labelHeader.ForeColor = Color.White;
            labelHeader.Location = new Point(0, 0);
            labelHeader.Name = LookupResourceString(55834);
            labelHeader.Size = new Size(493, 23);
            labelHeader.TabIndex = 32;
            labelHeader.Text = LookupResourceString(55868);
            labelHeader.TextAlign = ContentAlignment.MiddleCenter;

            labelCategory.Font = new Font(LookupResourceString(50), 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelCategory.ForeColor = Color.Black;
            labelCategory.Location = new Point(4, 49);
            labelCategory.Name = LookupResourceString(55896);
            labelCategory.Size = new Size(174, 16);
            labelCategory.TabIndex = 31;
            labelCategory.Text = LookupResourceString(55918);
            labelCategory.TextAlign = ContentAlignment.MiddleRight;

            comboBoxCategory.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxCategory.FlatStyle = FlatStyle.Flat;
            comboBoxCategory.Font = new Font(LookupResourceString(50), 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            comboBoxCategory.FormattingEnabled = true;
            comboBoxCategory.Location = new Point(184, 44);
            comboBoxCategory.Name = LookupResourceString(55944);
            comboBoxCategory.Size = new Size(181, 26);
            comboBoxCategory.TabIndex = 1;
            comboBoxCategory.SelectedIndexChanged += new EventHandler(comboBoxCategory_SelectedIndexChanged);
            comboBoxCategory.SelectionChangeCommitted += new EventHandler(comboBoxCategory_SelectionChangeCommitted);

            labelLegendWhite.BackColor = Color.White;
            labelLegendWhite.BorderStyle = BorderStyle.FixedSingle;
            labelLegendWhite.Font = new Font(LookupResourceString(50), 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelLegendWhite.ForeColor = Color.Black;
            labelLegendWhite.Location = new Point(186, 397);
            labelLegendWhite.Name = LookupResourceString(55972);
            labelLegendWhite.Size = new Size(110, 18);
            labelLegendWhite.TabIndex = 127;
            labelLegendWhite.Text = LookupResourceString(56006);
            labelLegendWhite.TextAlign = ContentAlignment.MiddleCenter;

            panelSeparator.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            panelSeparator.BackColor = Color.Gray;
            panelSeparator.Location = new Point(2, 436);
            panelSeparator.Name = LookupResourceString(53928);
            panelSeparator.Size = new Size(493, 1);
            panelSeparator.TabIndex = 126;

            trackBarMode.LargeChange = 1;
            trackBarMode.Location = new Point(20, 368);
            trackBarMode.Maximum = 4;
            trackBarMode.Name = LookupResourceString(56028);
            trackBarMode.Size = new Size(442, 45);
            trackBarMode.TabIndex = 5;
            trackBarMode.Value = 2;

            labelModeTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            labelModeTitle.BackColor = Color.FromArgb(37, 39, 43);
            labelModeTitle.Font = new Font(LookupResourceString(50), 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelModeTitle.ForeColor = Color.White;
            labelModeTitle.ImageAlign = ContentAlignment.MiddleLeft;
            labelModeTitle.Location = new Point(0, 327);
            labelModeTitle.Name = LookupResourceString(56068);
            labelModeTitle.Size = new Size(493, 23);
            labelModeTitle.TabIndex = 124;
            labelModeTitle.Text = LookupResourceString(56102);
            labelModeTitle.TextAlign = ContentAlignment.MiddleCenter;

            labelLegendKhaki.BackColor = Color.Khaki;
            labelLegendKhaki.BorderStyle = BorderStyle.FixedSingle;
            labelLegendKhaki.Font = new Font(LookupResourceString(50), 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelLegendKhaki.ForeColor = Color.Black;
            labelLegendKhaki.Location = new Point(20, 397);
            labelLegendKhaki.Name = LookupResourceString(56122);
            labelLegendKhaki.Size = new Size(162, 18);
            labelLegendKhaki.TabIndex = 129;
            labelLegendKhaki.Text = LookupResourceString(56154);
            labelLegendKhaki.TextAlign = ContentAlignment.MiddleCenter;

            labelLegendGreen.BackColor = Color.LightGreen;
            labelLegendGreen.BorderStyle = BorderStyle.FixedSingle;
            labelLegendGreen.Font = new Font(LookupResourceString(50), 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelLegendGreen.ForeColor = Color.Black;
            labelLegendGreen.Location = new Point(300, 397);
            labelLegendGreen.Name = LookupResourceString(56196);
            labelLegendGreen.Size = new Size(162, 18);
            labelLegendGreen.TabIndex = 128;
            labelLegendGreen.Text = LookupResourceString(56226);
            labelLegendGreen.TextAlign = ContentAlignment.MiddleCenter;

            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(243, 243, 243);
            ClientSize = new Size(493, 490);
            Controls.Add(comboBoxCategory);
            Controls.Add(labelLegendKhaki);
            Controls.Add(labelLegendGreen);
            Controls.Add(labelLegendWhite);
            Controls.Add(panelSeparator);
            Controls.Add(trackBarMode);
            Controls.Add(labelModeTitle);
            Controls.Add(buttonGeo);
            Controls.Add(labelHeader);
            Controls.Add(labelCategory);
            Controls.Add(pictureBoxHint);
            Controls.Add(buttonSave);
            Controls.Add(groupBoxHelp);
            Controls.Add(buttonAdd);
            Controls.Add(listViewWords);
            Controls.Add(textBoxWord);
            Controls.Add(labelCount);
            Controls.Add(textBoxRelay);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Icon = (Icon)resources.GetObject(LookupResourceString(4880));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = LookupResourceString(54860);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = LookupResourceString(56264);
            Load += new EventHandler(FormConfiguration_Load);
            Shown += new EventHandler(FormConfiguration_Shown);
            groupBoxHelp.ResumeLayout(false);
            ((ISupportInitialize)pictureBoxHint).EndInit();
            ((ISupportInitialize)trackBarMode).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
