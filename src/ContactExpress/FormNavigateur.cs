using System;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using AppResources;
using MouseAutomation;

using ScreenScraper;

namespace ContactExpress{
    public class FormNavigateur : System.Windows.Forms.Form{

        //Mots qui excluent une adresse trouvée
        private static readonly int[] MotsExclus = new int[]{ 39040, 39050, 39060, 39070, 39080, 39090, 39100, 39110, 39040, 39120, 39130 };

        private bool aideAffichee;
        private GetAAText getAAText;
        private string handleNavigateur;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.WebBrowser webBrowser;
        private System.Windows.Forms.TextBox txtAdresse;
        private System.Windows.Forms.Button btnPrecedent;
        private System.Windows.Forms.Button btnSuivant;
        private System.Windows.Forms.Button btnArreter;
        private System.Windows.Forms.Button btnActualiser;
        private System.Windows.Forms.GroupBox groupBoxNavigateur;
        private System.Windows.Forms.TextBox txtFocus;
        private System.Windows.Forms.Panel panelInfo;
        private System.Windows.Forms.RichTextBox richTextBoxInfo;
        private System.Windows.Forms.SaveFileDialog SaveFileDialogCreerFichier;
        private System.Windows.Forms.Button btnScraper;
        private System.Windows.Forms.Button btnArreterScraper;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Label lblCompteur;
        private System.Windows.Forms.ListView listViewContacts;
        private System.Windows.Forms.ColumnHeader columnHeaderEmail;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem menuCreerFichier;
        private System.Windows.Forms.ToolStripMenuItem menuEnvoyerMessage;

        public FormNavigateur(){

            //Appelle InitializeComponent
            InitializeComponent();
        }

        //Chaîne de la table des ressources
        private static string GetLocalizedString(int id){
            return (string)Lookup.StringResources.GetString(id);
        }

        //Fenêtre d'automatisation de la souris
        private static MouseAutomationForm FormSouris{
            get{
                return (MouseAutomationForm)LauncherHost.AutomationForm;
            }
        }

        //Chargement de la fenêtre
        private void FormNavigateur_Load(object sender, EventArgs e){
            Naviguer();
            btnScraper.Text = (string)LauncherHost.ReadIniValue(this.Name, GetLocalizedString(9138));
            btnArreterScraper.Text = (string)LauncherHost.ReadIniValue(this.Name, GetLocalizedString(9146));
            menuCreerFichier.Text = (string)LauncherHost.ReadIniEntry(GetLocalizedString(38838));
            menuEnvoyerMessage.Text = (string)LauncherHost.ReadIniEntry(GetLocalizedString(38848));
            this.Text = LauncherHost.AppTitle;
            handleNavigateur = webBrowser.Handle.ToString();
            getAAText = (GetAAText)ComFactory.Instance.NewGetAAText();
        }

        //Taille de la fenêtre selon l'écran
        private void FormNavigateur_Shown(object sender, EventArgs e){
            Rectangle ecran = Screen.PrimaryScreen.Bounds;
            if(ecran.Width > 1280 && ecran.Height > 800){
                this.WindowState = FormWindowState.Normal;
            }
            else{
                this.WindowState = FormWindowState.Maximized;
            }
        }

        private void Fermer(object o, FormClosedEventArgs e){
            FormSouris.ClickRequested = false;
        }

        private void SelectionnerFocus(object sender, EventArgs e){
            txtFocus.Select();
            txtFocus.Focus();
        }

        //Touche Entrée dans la barre d'adresse
        private void txtAdresse_KeyUp(object sender, KeyEventArgs e){
            if(e.KeyCode == Keys.Return){
                Naviguer();
            }
        }

        //Ouvre l'adresse saisie
        private void Naviguer(){
            string adresse = null;
            Uri uri = null;
            adresse = txtAdresse.Text.Trim();
            if(adresse.ToLower().IndexOf(GetLocalizedString(18216)) == -1){
                adresse = GetLocalizedString(18216) + adresse;
            }
            try{
                uri = new Uri(adresse);
                webBrowser.Url = uri;
            }
            catch(UriFormatException){ }
        }

        //Bouton Précédent
        private void btnPrecedent_Click(object sender, EventArgs e){
            webBrowser.GoBack();
            txtAdresse.Text = webBrowser.Url?.ToString() ?? txtAdresse.Text;
        }

        //Bouton Suivant
        private void btnSuivant_Click(object sender, EventArgs e){
            webBrowser.GoForward();
            txtAdresse.Text = webBrowser.Url?.ToString() ?? txtAdresse.Text;
        }

        //Bouton Arrêter
        private void btnArreter_Click(object sender, EventArgs e){
            webBrowser.Stop();
            txtAdresse.Text = webBrowser.Url?.ToString() ?? txtAdresse.Text;
        }

        //Bouton Actualiser
        private void btnActualiser_Click(object sender, EventArgs e){
            webBrowser.Refresh();
            txtAdresse.Text = webBrowser.Url?.ToString() ?? txtAdresse.Text;
        }

        private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e){
            FormSouris.ReleaseRequested = true;
            txtAdresse.Text = webBrowser.Url.ToString();
            try{
                Scraping_Balise(webBrowser.Document.Body.InnerText);
                Scraping_Balise(webBrowser.DocumentText);
            }
            catch{ }
            UIElem UIElem = (UIElem)ComFactory.Instance.NewUIElem();
            ((IUIElem)UIElem).hwnd = unchecked((int)Convert.ToInt64(handleNavigateur));
            GetSRFInfo(UIElem);
        }

        //Cherche toutes les adresses de la page
        private void Scraping_Balise(string TheTag){
            Match correspondance = null;
            string adresse = null;
            try{
                if(!TheTag.Contains(GetLocalizedString(14566))){
                    return;
                }
                correspondance = new Regex(GetLocalizedString(38860), RegexOptions.IgnoreCase).Match(TheTag);
                while(correspondance.Success){
                    Application.DoEvents();
                    adresse = correspondance.ToString().TrimEnd(new char[]{'.'}).ToLower();
                    adresse = adresse.TrimStart(new char[]{'.'});
                    adresse = adresse.TrimStart(new char[]{'-'});
                    adresse = adresse.Replace(GetLocalizedString(38968), string.Empty);
                    adresse = adresse.Replace(GetLocalizedString(38982), string.Empty);
                    adresse = adresse.Replace(GetLocalizedString(38998), string.Empty);
                    adresse = adresse.Replace(GetLocalizedString(39008), GetLocalizedString(13932));
                    adresse = adresse.Replace(GetLocalizedString(39018), GetLocalizedString(39030));
                    if(AdresseValide(adresse)){
                        listViewContacts.Items.Add(adresse, adresse, -1);
                        listViewContacts.Items[listViewContacts.Items.Count - 1].Checked = true;
                        listViewContacts.Items[listViewContacts.Items.Count - 1].SubItems.Add(txtAdresse.Text.Trim().Replace(GetLocalizedString(442), string.Empty));
                        string nombre = listViewContacts.Items.Count.ToString();
                        lblCompteur.Text = GetLocalizedString(39140).Substring(0, 6 - nombre.Length) + nombre;
                    }
                    correspondance = correspondance.NextMatch();
                }
                if(listViewContacts.Items.Count > 0){
                    menuStrip.Enabled = true;
                }
            }
            catch{
                Console.Write(GetLocalizedString(39154));
            }
        }

        //Vérifie une adresse trouvée
        private bool AdresseValide(string adresse){
            string arobase = GetLocalizedString(14566);
            if(listViewContacts.Items.ContainsKey(adresse)){
                return false;
            }
            if(adresse.IndexOf(arobase) <= 2){
                return false;
            }
            if(adresse.Substring(0, 1) == arobase){
                return false;
            }
            if(adresse.Length >= 35){
                return false;
            }
            if(adresse.Length <= 3){
                return false;
            }
            if(adresse.Contains(GetLocalizedString(19468))){
                return false;
            }
            if(!adresse.Substring(adresse.IndexOf(arobase), adresse.Length - adresse.IndexOf(arobase)).Contains(GetLocalizedString(15650))){
                return false;
            }
            foreach(int mot in MotsExclus){
                if(adresse.Contains(GetLocalizedString(mot))){
                    return false;
                }
            }
            return true;
        }

        //Texte de la fenêtre du navigateur
        private void GetSRFInfo(UIElem e){
            Scraping_Balise((string)((IGetAAText5)getAAText).GetFullTextFromUIElem(e));
        }

        //Processeur d'interruption à chaque intervalle
        private void ApresAttendre(object sender, EventArgs e){
            FormSouris.RunClickLoop();
            if(FormSouris.ClickRequested){
                return;
            }
            btnArreterScraper.Visible = false;
            FormSouris.ClickRequested = false;
            btnScraper.Enabled = true;
            timer1.Enabled = false;
        }

        //Bouton "Màj info"
        private void BoutonScraper_Click(object sender, EventArgs e){
            if(!aideAffichee){
                aideAffichee = true;
                MessageBox.Show((string)LauncherHost.ReadIniValue(this.Name, GetLocalizedString(9186)), LauncherHost.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            FormSouris.ApplyFormLayout(groupBoxNavigateur.Width, groupBoxNavigateur.Height - 10, this.Location.X + groupBoxNavigateur.Location.X + 10, this.Location.Y + groupBoxNavigateur.Location.Y + 35, 0);
            btnArreterScraper.Visible = true;
            btnArreterScraper.Enabled = true;
            BasculerScraping(this, new EventArgs());
        }

        //Démarre ou arrête l'examen des pages
        private void BasculerScraping(object sender, EventArgs e){
            if(!FormSouris.ClickRequested){
                FormSouris.RequestStart();
                btnScraper.Enabled = false;
                timer1.Enabled = true;
            }
            else{
                btnArreterScraper.Visible = false;
                FormSouris.ClickRequested = false;
                btnScraper.Enabled = true;
                timer1.Enabled = false;
            }
        }

        //Bouton Créer un fichier
        private void CreerFichier(object sender, EventArgs e){
            //A filter text that is not "description|pattern" leaves the dialog without filter
            try{ SaveFileDialogCreerFichier.Filter = LauncherHost.AppTitle + GetLocalizedString(39238) + (string)LauncherHost.ReadIniEntry(GetLocalizedString(39312)) + GetLocalizedString(39324); }catch(ArgumentException){ }
            SaveFileDialogCreerFichier.FilterIndex = 1;
            SaveFileDialogCreerFichier.FileName = string.Empty;
            SaveFileDialogCreerFichier.ShowDialog();
        }

        //Création d'un fichier (csv dans notre cas)
        private void SaveFileDialogCreerFichier_FileOk(object sender, CancelEventArgs e){
            String ExportToCSVfile = string.Empty;

            if(!LauncherHost.IsServiceRunning){
                LauncherHost.ShowAboutBox();
                return;
            }

            if(SaveFileDialogCreerFichier.FilterIndex == 2){
                foreach(ListViewItem I in listViewContacts.Items){
                    ExportToCSVfile = ExportToCSVfile + I.Text + GetLocalizedString(442) + I.SubItems[1].Text + GetLocalizedString(14796);
                }
            }
            else if(SaveFileDialogCreerFichier.FilterIndex == 3){
                foreach(ListViewItem I in listViewContacts.Items){
                    ExportToCSVfile = ExportToCSVfile + I.Text + GetLocalizedString(14796);
                }
            }
            else if(SaveFileDialogCreerFichier.FilterIndex == 1){
                string separateur = GetLocalizedString(22748);
                foreach(ListViewItem I in listViewContacts.Items){
                    ExportToCSVfile = ExportToCSVfile + I.Text + separateur + I.SubItems[1].Text + separateur + string.Empty + separateur + string.Empty + separateur + string.Empty + separateur + I.Checked.ToString() + GetLocalizedString(14796);
                }
            }

            if(ExportToCSVfile.Length > 0){
                //Création du fichier
                System.IO.File.WriteAllText(SaveFileDialogCreerFichier.FileName, ExportToCSVfile);
            }
            MessageBox.Show((string)LauncherHost.ReadIniValue(this.Name, GetLocalizedString(9178)), LauncherHost.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        //Ajoute des destinataires à la page d'envoi de message
        private void FEnvoyerMessage(object sender, EventArgs e){
            ListBox ListeEmail = new ListBox();
            foreach(ListViewItem ItemListListView in listViewContacts.CheckedItems){
                ListeEmail.Items.Add(ItemListListView.Text + GetLocalizedString(15704) + ItemListListView.BackColor.Name);
            }
            Application.DoEvents();
            htmlmail.csharp.FormSendMail formEnvoi = new htmlmail.csharp.FormSendMail(false);
            formEnvoi._InitListeMail(ListeEmail);
            formEnvoi.ShowDialog();
        }

        protected override void Dispose(bool disposing){
            if(disposing && components != null){
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent(){
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormNavigateur));
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.txtAdresse = new System.Windows.Forms.TextBox();
            this.btnPrecedent = new System.Windows.Forms.Button();
            this.btnSuivant = new System.Windows.Forms.Button();
            this.btnArreter = new System.Windows.Forms.Button();
            this.btnActualiser = new System.Windows.Forms.Button();
            this.groupBoxNavigateur = new System.Windows.Forms.GroupBox();
            this.panelInfo = new System.Windows.Forms.Panel();
            this.richTextBoxInfo = new System.Windows.Forms.RichTextBox();
            this.txtFocus = new System.Windows.Forms.TextBox();
            this.listViewContacts = new System.Windows.Forms.ListView();
            this.columnHeaderEmail = new System.Windows.Forms.ColumnHeader();
            this.btnArreterScraper = new System.Windows.Forms.Button();
            this.btnScraper = new System.Windows.Forms.Button();
            this.lblCompteur = new System.Windows.Forms.Label();
            this.SaveFileDialogCreerFichier = new System.Windows.Forms.SaveFileDialog();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.menuCreerFichier = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEnvoyerMessage = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBoxNavigateur.SuspendLayout();
            this.panelInfo.SuspendLayout();
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            //
            // webBrowser
            //
            this.webBrowser.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.webBrowser.Location = new System.Drawing.Point(3, 16);
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = GetLocalizedString(39340);
            this.webBrowser.ScriptErrorsSuppressed = true;
            this.webBrowser.Size = new System.Drawing.Size(737, 722);
            this.webBrowser.TabIndex = 0;
            this.webBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser_DocumentCompleted);
            //
            // txtAdresse
            //
            this.txtAdresse.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtAdresse.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtAdresse.Font = new System.Drawing.Font(GetLocalizedString(50), 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.txtAdresse.Location = new System.Drawing.Point(88, 36);
            this.txtAdresse.Name = GetLocalizedString(39364);
            this.txtAdresse.Size = new System.Drawing.Size(270, 24);
            this.txtAdresse.TabIndex = 1;
            this.txtAdresse.Text = GetLocalizedString(39388);
            this.txtAdresse.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtAdresse_KeyUp);
            //
            // btnPrecedent
            //
            this.btnPrecedent.AutoSize = true;
            this.btnPrecedent.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnPrecedent.FlatAppearance.BorderSize = 0;
            this.btnPrecedent.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPrecedent.Font = new System.Drawing.Font(GetLocalizedString(50), 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.btnPrecedent.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnPrecedent.Image = (System.Drawing.Image)resources.GetObject(GetLocalizedString(39434));
            this.btnPrecedent.Location = new System.Drawing.Point(5, 27);
            this.btnPrecedent.Name = GetLocalizedString(39480);
            this.btnPrecedent.Size = new System.Drawing.Size(39, 41);
            this.btnPrecedent.TabIndex = 2;
            this.btnPrecedent.UseVisualStyleBackColor = true;
            this.btnPrecedent.Click += new System.EventHandler(this.btnPrecedent_Click);
            //
            // btnSuivant
            //
            this.btnSuivant.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSuivant.FlatAppearance.BorderSize = 0;
            this.btnSuivant.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSuivant.Font = new System.Drawing.Font(GetLocalizedString(50), 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.btnSuivant.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnSuivant.Image = (System.Drawing.Image)resources.GetObject(GetLocalizedString(39514));
            this.btnSuivant.Location = new System.Drawing.Point(46, 27);
            this.btnSuivant.Name = GetLocalizedString(39556);
            this.btnSuivant.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnSuivant.Size = new System.Drawing.Size(39, 41);
            this.btnSuivant.TabIndex = 3;
            this.btnSuivant.UseVisualStyleBackColor = true;
            this.btnSuivant.Click += new System.EventHandler(this.btnSuivant_Click);
            //
            // btnArreter
            //
            this.btnArreter.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnArreter.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnArreter.FlatAppearance.BorderSize = 0;
            this.btnArreter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnArreter.Font = new System.Drawing.Font(GetLocalizedString(50), 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.btnArreter.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnArreter.Image = (System.Drawing.Image)resources.GetObject(GetLocalizedString(39586));
            this.btnArreter.Location = new System.Drawing.Point(364, 27);
            this.btnArreter.Name = GetLocalizedString(39622);
            this.btnArreter.Size = new System.Drawing.Size(39, 41);
            this.btnArreter.TabIndex = 4;
            this.btnArreter.UseVisualStyleBackColor = true;
            this.btnArreter.Click += new System.EventHandler(this.btnArreter_Click);
            //
            // btnActualiser
            //
            this.btnActualiser.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnActualiser.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnActualiser.FlatAppearance.BorderSize = 0;
            this.btnActualiser.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnActualiser.Font = new System.Drawing.Font(GetLocalizedString(50), 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.btnActualiser.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnActualiser.Image = (System.Drawing.Image)resources.GetObject(GetLocalizedString(39646));
            this.btnActualiser.Location = new System.Drawing.Point(406, 27);
            this.btnActualiser.Name = GetLocalizedString(39692);
            this.btnActualiser.Size = new System.Drawing.Size(39, 41);
            this.btnActualiser.TabIndex = 5;
            this.btnActualiser.UseVisualStyleBackColor = true;
            this.btnActualiser.Click += new System.EventHandler(this.btnActualiser_Click);
            //
            // groupBoxNavigateur
            //
            this.groupBoxNavigateur.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.groupBoxNavigateur.Controls.Add(this.panelInfo);
            this.groupBoxNavigateur.Controls.Add(this.webBrowser);
            this.groupBoxNavigateur.Controls.Add(this.txtFocus);
            this.groupBoxNavigateur.Location = new System.Drawing.Point(2, 66);
            this.groupBoxNavigateur.Name = GetLocalizedString(35646);
            this.groupBoxNavigateur.Size = new System.Drawing.Size(743, 651);
            this.groupBoxNavigateur.TabIndex = 6;
            this.groupBoxNavigateur.TabStop = false;
            //
            // panelInfo
            //
            this.panelInfo.BackColor = System.Drawing.Color.LightGray;
            this.panelInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelInfo.Controls.Add(this.richTextBoxInfo);
            this.panelInfo.Location = new System.Drawing.Point(29, 38);
            this.panelInfo.Name = GetLocalizedString(2114);
            this.panelInfo.Size = new System.Drawing.Size(330, 214);
            this.panelInfo.TabIndex = 1;
            this.panelInfo.Visible = false;
            //
            // richTextBoxInfo
            //
            this.richTextBoxInfo.Location = new System.Drawing.Point(15, 14);
            this.richTextBoxInfo.Name = GetLocalizedString(39726);
            this.richTextBoxInfo.Size = new System.Drawing.Size(298, 181);
            this.richTextBoxInfo.TabIndex = 17;
            this.richTextBoxInfo.Text = "";
            //
            // txtFocus
            //
            this.txtFocus.Location = new System.Drawing.Point(8, 19);
            this.txtFocus.Name = GetLocalizedString(4852);
            this.txtFocus.Size = new System.Drawing.Size(15, 20);
            this.txtFocus.TabIndex = 45;
            //
            // listViewContacts
            //
            this.listViewContacts.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.listViewContacts.BackColor = System.Drawing.Color.GhostWhite;
            this.listViewContacts.CheckBoxes = true;
            this.listViewContacts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[]{ this.columnHeaderEmail });
            this.listViewContacts.GridLines = true;
            this.listViewContacts.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewContacts.Location = new System.Drawing.Point(752, 71);
            this.listViewContacts.Name = GetLocalizedString(4792);
            this.listViewContacts.Size = new System.Drawing.Size(248, 646);
            this.listViewContacts.TabIndex = 46;
            this.listViewContacts.UseCompatibleStateImageBehavior = false;
            this.listViewContacts.View = System.Windows.Forms.View.Details;
            //
            // columnHeaderEmail
            //
            this.columnHeaderEmail.Text = GetLocalizedString(4822);
            this.columnHeaderEmail.Width = 212;
            //
            // btnArreterScraper
            //
            this.btnArreterScraper.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnArreterScraper.BackColor = System.Drawing.Color.FromArgb(37, 39, 43);
            this.btnArreterScraper.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnArreterScraper.Enabled = false;
            this.btnArreterScraper.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
            this.btnArreterScraper.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(253, 67, 38);
            this.btnArreterScraper.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(253, 67, 38);
            this.btnArreterScraper.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnArreterScraper.Font = new System.Drawing.Font(GetLocalizedString(50), 9.75f);
            this.btnArreterScraper.ForeColor = System.Drawing.Color.White;
            this.btnArreterScraper.Location = new System.Drawing.Point(634, 34);
            this.btnArreterScraper.Name = GetLocalizedString(39760);
            this.btnArreterScraper.Size = new System.Drawing.Size(91, 27);
            this.btnArreterScraper.TabIndex = 8;
            this.btnArreterScraper.Text = GetLocalizedString(39804);
            this.btnArreterScraper.UseVisualStyleBackColor = false;
            this.btnArreterScraper.Visible = false;
            this.btnArreterScraper.Click += new System.EventHandler(this.BasculerScraping);
            //
            // btnScraper
            //
            this.btnScraper.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnScraper.BackColor = System.Drawing.Color.FromArgb(37, 39, 43);
            this.btnScraper.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnScraper.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
            this.btnScraper.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(253, 67, 38);
            this.btnScraper.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(253, 67, 38);
            this.btnScraper.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnScraper.Font = new System.Drawing.Font(GetLocalizedString(50), 9.75f);
            this.btnScraper.ForeColor = System.Drawing.Color.White;
            this.btnScraper.Location = new System.Drawing.Point(463, 34);
            this.btnScraper.Name = GetLocalizedString(39820);
            this.btnScraper.Size = new System.Drawing.Size(165, 27);
            this.btnScraper.TabIndex = 7;
            this.btnScraper.Text = GetLocalizedString(39870);
            this.btnScraper.UseVisualStyleBackColor = false;
            this.btnScraper.Click += new System.EventHandler(this.BoutonScraper_Click);
            //
            // lblCompteur
            //
            this.lblCompteur.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblCompteur.BackColor = System.Drawing.Color.FromArgb(253, 67, 38);
            this.lblCompteur.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblCompteur.Font = new System.Drawing.Font(GetLocalizedString(50), 18f);
            this.lblCompteur.ForeColor = System.Drawing.Color.FromArgb(37, 39, 43);
            this.lblCompteur.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblCompteur.Location = new System.Drawing.Point(752, 34);
            this.lblCompteur.Name = GetLocalizedString(39906);
            this.lblCompteur.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCompteur.Size = new System.Drawing.Size(248, 30);
            this.lblCompteur.TabIndex = 57;
            this.lblCompteur.Text = GetLocalizedString(39140);
            this.lblCompteur.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // SaveFileDialogCreerFichier
            //
            this.SaveFileDialogCreerFichier.DefaultExt = GetLocalizedString(39936);
            //A filter text that is not "description|pattern" leaves the dialog without filter
            try{ this.SaveFileDialogCreerFichier.Filter = GetLocalizedString(39946); }catch(ArgumentException){ }
            this.SaveFileDialogCreerFichier.FileOk += new System.ComponentModel.CancelEventHandler(this.SaveFileDialogCreerFichier_FileOk);
            //
            // timer1
            //
            this.timer1.Interval = 300;
            this.timer1.Tick += new System.EventHandler(this.ApresAttendre);
            //
            // menuStrip
            //
            this.menuStrip.BackColor = System.Drawing.Color.FromArgb(37, 39, 43);
            this.menuStrip.Enabled = false;
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[]{
                this.menuCreerFichier,
                this.menuEnvoyerMessage
            });
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = GetLocalizedString(3484);
            this.menuStrip.Size = new System.Drawing.Size(1008, 24);
            this.menuStrip.TabIndex = 59;
            this.menuStrip.Text = GetLocalizedString(3484);
            //
            // menuCreerFichier
            //
            this.menuCreerFichier.ForeColor = System.Drawing.Color.Gainsboro;
            this.menuCreerFichier.Name = GetLocalizedString(40094);
            this.menuCreerFichier.Size = new System.Drawing.Size(74, 20);
            this.menuCreerFichier.Text = GetLocalizedString(40150);
            this.menuCreerFichier.Click += new System.EventHandler(this.CreerFichier);
            //
            // menuEnvoyerMessage
            //
            this.menuEnvoyerMessage.ForeColor = System.Drawing.Color.Gainsboro;
            this.menuEnvoyerMessage.Name = GetLocalizedString(40174);
            this.menuEnvoyerMessage.Size = new System.Drawing.Size(65, 20);
            this.menuEnvoyerMessage.Text = GetLocalizedString(40228);
            this.menuEnvoyerMessage.Click += new System.EventHandler(this.FEnvoyerMessage);
            //
            // FormNavigateur
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(243, 243, 243);
            this.ClientSize = new System.Drawing.Size(1008, 729);
            this.Controls.Add(this.btnArreterScraper);
            this.Controls.Add(this.btnScraper);
            this.Controls.Add(this.listViewContacts);
            this.Controls.Add(this.txtAdresse);
            this.Controls.Add(this.btnPrecedent);
            this.Controls.Add(this.btnActualiser);
            this.Controls.Add(this.lblCompteur);
            this.Controls.Add(this.btnSuivant);
            this.Controls.Add(this.btnArreter);
            this.Controls.Add(this.groupBoxNavigateur);
            this.Controls.Add(this.menuStrip);
            this.Icon = (System.Drawing.Icon)resources.GetObject(GetLocalizedString(4880));
            this.MainMenuStrip = this.menuStrip;
            this.Name = GetLocalizedString(322);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Fermer);
            this.Load += new System.EventHandler(this.FormNavigateur_Load);
            this.Shown += new System.EventHandler(this.FormNavigateur_Shown);
            this.groupBoxNavigateur.ResumeLayout(false);
            this.groupBoxNavigateur.PerformLayout();
            this.panelInfo.ResumeLayout(false);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
