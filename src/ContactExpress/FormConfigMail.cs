/*
 * Lets the user edit the mail sending settings and keeps them in one section of an INI file under
 * the application folder. On load, the form fills in its labels from localized INI values, builds
 * the delay and encoding lists, reads the saved settings, and adds one provider submenu for each
 * text file in a subfolder. Choosing a provider item copies its server and port into the fields.
 * Closing the form by any route writes every field back to the same section, so FormClosing is the
 * only save point. The delay is shared between the delay list and the intDelay field and is stored
 * in its numeric form.
 */
using Org.Mentalis.Files;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace ContactExpress
{
    public class FormConfigMail : Form
    {
        /// <summary>
        /// Holds 28 rows filled by LoadEncodings. Column 0 is the text shown in cmbEncoding and
        /// column 1 is the header name that is compared with the system default encoding.
        /// </summary>
        private string[,] lstEncodings = new string[28, 2];
        /// <summary>
        /// LoadConfig and FormClosing both open this path, so settings are read from and written to
        /// the same file.
        /// </summary>
        private string strConfigFile = Application.StartupPath + LookupString(35338);
        /// <summary>
        /// Holds the delay as one of 0, 1, 2, 3, 5, 8, 10, 20 or 30, and not as a list index.
        /// cmbDelay_SelectedIndexChanged keeps it in step with the selection, and FormClosing saves
        /// it.
        /// </summary>
        private int intDelay;
        private IContainer components;
        private GroupBox groupBox1;
        private CheckBox chkAuth;
        private CheckBox chkUseSSL;
        private TextBox txtPassword;
        private CheckBox chkPort25;
        private TextBox txtUsername;
        private Label label3;
        private Label label2;
        private Label label4;
        private TextBox txtSmtpServer;
        private CheckBox chkOwnServer;
        private Label label1;
        private ComboBox cmbEncoding;
        private Panel panel2;
        private Label label5;
        private Panel panel1;
        private NumericUpDown nudGMailRetries;
        private CheckBox chkLogin;
        private Panel panel3;
        private NumericUpDown nudPort;
        private Label label6;
        private TextBox txtFEmail;
        private Label label7;
        private ComboBox cmbDelay;
        private Label label8;
        private Panel panel4;
        private Button btnHelp;
        private Button btnOK;
        private Label lblCaption;
        private PictureBox pictureBox1;
        private ContextMenuStrip cntxMailProviderEntryCrud;
        private ToolStripMenuItem modifyToolStripMenuItem;
        private ToolStripMenuItem removeToolStripMenuItem;
        private ContextMenuStrip cmsProviders;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem providerToolStripMenuItem;
        private CheckBox chkOauth;

        public FormConfigMail()
        {
            this.InitializeComponent();
            // The help button stays visible only when the host's user name, upper-cased, contains
            // the looked-up text.
            if (!((string)AppResources.LauncherHost.UserName).ToUpper().Contains(LookupString(15100)))
            {
                this.btnHelp.Visible = false;
            }
        }

        /// <summary>
        /// Every visible string and INI key in the form is resolved through this numeric id lookup.
        /// </summary>
        private static string LookupString(int id)
        {
            return (string)Lookup.StringResources.GetString(id);
        }

        /// <summary>
        /// Reads a value from the INI section named after this form, so each label can be localized
        /// per form.
        /// </summary>
        private string Localize(int keyId)
        {
            return (string)AppResources.LauncherHost.ReadIniValue(this.Name, LookupString(keyId));
        }

        private void FormConfigMail_Load(object sender, EventArgs e)
        {
            this.label1.Text = this.Localize(9138);
            this.chkOwnServer.Text = this.Localize(9146);
            this.chkPort25.Text = this.Localize(9154);
            this.label4.Text = this.Localize(9162);
            this.chkLogin.Text = this.Localize(30218);
            this.label6.Text = this.Localize(9170);
            this.chkAuth.Text = this.Localize(9186);
            this.label2.Text = this.Localize(354);
            this.label3.Text = this.Localize(362);
            this.chkUseSSL.Text = this.Localize(9204);
            this.label8.Text = this.Localize(9214);
            this.label5.Text = this.Localize(35364);
            this.lblCaption.Text = (string)AppResources.LauncherHost.ReadIniEntry(LookupString(35374));
            this.providerToolStripMenuItem.Text = (string)AppResources.LauncherHost.ReadIniEntry(LookupString(35384));
            this.btnOK.Text = (string)AppResources.LauncherHost.ReadIniEntry(LookupString(35394));
            // Replaces the seven items set in InitializeComponent with nine. LoadConfig can select
            // up to index 8, so this must run before LoadConfig.
            this.cmbDelay.Items.Clear();
            this.cmbDelay.Items.Add(this.Localize(14728));
            this.cmbDelay.Items.Add(this.Localize(35404));
            this.cmbDelay.Items.Add(this.Localize(35414));
            this.cmbDelay.Items.Add(this.Localize(13904));
            this.cmbDelay.Items.Add(this.Localize(35424));
            this.cmbDelay.Items.Add(this.Localize(9128));
            this.cmbDelay.Items.Add(this.Localize(35434));
            this.cmbDelay.Items.Add(this.Localize(35444));
            this.cmbDelay.Items.Add(this.Localize(35454));
            this.Text = AppResources.LauncherHost.AppTitle;
            // The encodings must be listed before LoadConfig sets cmbEncoding.Text, because a
            // DropDownList can only select one of its loaded items.
            this.LoadEncodings();
            this.LoadConfig();
            // Overrides the value LoadConfig read for the hidden login box. The enables below
            // repeat the unchecked branch, because the handler runs only when the value actually
            // changes.
            this.chkLogin.Checked = false;
            this.txtSmtpServer.Enabled = true;
            this.txtUsername.Enabled = true;
            this.txtPassword.Enabled = true;
            this.chkAuth.Enabled = true;
            this.chkUseSSL.Enabled = true;
            this.cmbDelay.Enabled = true;
            // Runs after the blanket enables so that the username and password boxes match the
            // loaded chkAuth state.
            this.UpdateAuthFields();

            Directory.CreateDirectory(Application.StartupPath + LookupString(35464));
            string[] files = Directory.GetFiles(Application.StartupPath + LookupString(35464));
            foreach (string file in files)
            {
                Application.DoEvents();
                ToolStripMenuItem group = new ToolStripMenuItem();
                // The group title is the file path with the folder prefix and the looked-up suffix
                // removed. For example, a file named like "Foo" plus that suffix yields the title
                // "Foo".
                group.Text = file.Replace(Application.StartupPath + LookupString(35464), string.Empty).Replace(LookupString(25550), string.Empty);
                // A group is moved to the top of the menu when its title matches the page the host
                // currently shows. All other groups keep directory order.
                if ((group.Text == LookupString(35480) && AppResources.LauncherHost.CurrentPage == LookupString(13932))
                    || (group.Text == LookupString(35496) && AppResources.LauncherHost.CurrentPage == LookupString(14000))
                    || (group.Text == LookupString(23342) && AppResources.LauncherHost.CurrentPage == LookupString(14068)))
                {
                    this.providerToolStripMenuItem.DropDownItems.Insert(0, group);
                }
                else
                {
                    this.providerToolStripMenuItem.DropDownItems.Add(group);
                }

                string[] lines = File.ReadAllLines(file);
                foreach (string line in lines)
                {
                    Application.DoEvents();
                    if (line.Split(new char[] { ';' }).Length < 2) continue;
                    ToolStripMenuItem item = new ToolStripMenuItem();
                    // A line with fewer than two ';' fields is skipped: field 0 is the menu text
                    // and field 1 is the server, kept in Name.
                    item.Name = line.Split(new char[] { ';' })[1];
                    item.Text = line.Split(new char[] { ';' })[0];
                    item.Tag = group.Text;
                    // Only a line with exactly four fields adds field 2 after a separator in the
                    // Tag. ProviderItem_Click reads that value as the port.
                    if (line.Split(new char[] { ';' }).Length == 4)
                    {
                        item.Tag = item.Tag + LookupString(15704) + line.Split(new char[] { ';' })[2];
                    }
                    group.DropDownItems.Add(item);
                    item.Click += new EventHandler(this.ProviderItem_Click);
                }

                // This sits inside the file loop, so when the host reports that the service is not
                // running, the defaults are reapplied once per provider file and replace what
                // LoadConfig read. If the folder has no files, the defaults are never applied.
                if (!AppResources.LauncherHost.IsServiceRunning)
                {
                    this.txtSmtpServer.Text = LookupString(35510);
                    this.txtFEmail.Text = LookupString(35546);
                    this.nudPort.Value = 587;
                    this.chkAuth.Checked = false;
                    this.cmbDelay.Text = this.cmbDelay.Items[3].ToString();
                    this.cmbDelay.SelectedItem = 3;
                }
            }
        }

        /// <summary>
        /// Finds the clicked item by its text. The first group that contains a match supplies the
        /// values, and the method returns when the loop reaches the next group.
        /// </summary>
        private void ProviderItem_Click(object sender, EventArgs e)
        {
            bool found = false;
            foreach (ToolStripMenuItem group in this.providerToolStripMenuItem.DropDownItems)
            {
                if (found)
                {
                    return;
                }
                foreach (ToolStripMenuItem item in group.DropDownItems)
                {
                    if (item.Text != sender.ToString())
                    {
                        continue;
                    }
                    if (!item.Tag.ToString().Contains(group.Text))
                    {
                        continue;
                    }
                    this.txtSmtpServer.Text = item.Name.ToString();
                    this.txtFEmail.Text = LookupString(35546);
                    if (item.Tag.ToString().Contains(LookupString(15704)))
                    {
                        // Takes the text after the separator in the Tag. A value above the nudPort
                        // maximum of 9999 makes the NumericUpDown throw.
                        this.nudPort.Value = Convert.ToDecimal(item.Tag.ToString().Split(new string[] { LookupString(15704) }, StringSplitOptions.None)[1]);
                    }
                    else
                    {
                        // Items without a stored port fall back to port 25.
                        this.nudPort.Value = 25;
                    }
                    this.chkAuth.Checked = false;
                    this.cmbDelay.Text = this.cmbDelay.Items[3].ToString();
                    this.cmbDelay.SelectedItem = 3;
                    this.UpdateAuthFields();
                    found = true;
                }
            }
        }

        private void FormConfigMail_FormClosing(object sender, FormClosingEventArgs e)
        {
            // All values but the password (see ProtectPassword) are written as displayed. Booleans
            // are written as "True" or "False", and decimals use their ToString form.
            IniReader writer = new IniReader(this.strConfigFile);
            writer.Section = LookupString(14314);
            writer.Write(LookupString(1138), this.cmbEncoding.Text);
            writer.Write(LookupString(1104), this.chkOwnServer.Checked.ToString());
            writer.Write(LookupString(14344), this.chkPort25.Checked.ToString());
            writer.Write(LookupString(1038), this.txtSmtpServer.Text);
            writer.Write(LookupString(14366), this.chkAuth.Checked.ToString());
            writer.Write(LookupString(1010), this.txtUsername.Text);
            writer.Write(LookupString(14332), ProtectPassword(this.txtPassword.Text));
            writer.Write(LookupString(14410), this.chkUseSSL.Checked.ToString());
            writer.Write(LookupString(14440), this.chkOauth.Checked.ToString());
            writer.Write(LookupString(14514), this.nudGMailRetries.Value.ToString());
            writer.Write(LookupString(14502), this.nudPort.Value.ToString());
            writer.Write(LookupString(2538), this.txtFEmail.Text.Trim());
            // Saves the numeric delay, not the list index, so LoadConfig maps it back to an index.
            writer.Write(LookupString(14470), this.intDelay);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosing, which saves the settings.
            this.Close();
        }

        private void LoadEncodings()
        {
            int[] encodingIds = new int[]
            {
                5106, 5140, 5168, 5194, 5218, 5252, 5280, 5326,
                5350, 5404, 5432, 5490, 5508, 5564, 5580, 5628,
                5652, 5706, 5718, 5748, 5772, 5808, 5824, 5860,
                5876, 5914, 5942, 5966, 5990, 6022, 6050, 6084,
                6112, 6142, 6168, 6184, 6216, 6242, 6258, 6286,
                6312, 6342, 6368, 6396, 6420, 6456, 6484, 6516,
                6530, 6562, 6576, 6616, 6644, 6690, 6714, 6768
            };
            string defaultHeaderName = Encoding.Default.HeaderName;
            int count;
            // Takes 56 ids as 28 name and header pairs, which fills exactly the 28 rows of
            // lstEncodings. For example, pair 0 uses ids 5106 and 5140.
            for (count = 0; count < encodingIds.Length / 2; count++)
            {
                this.lstEncodings[count, 0] = LookupString(encodingIds[count * 2]);
                this.lstEncodings[count, 1] = LookupString(encodingIds[count * 2 + 1]);
            }
            // Index 25 is used unless a row's header name matches the system default header name,
            // ignoring case. When several rows match, the last one is selected.
            int selectedIndex = 25;
            for (int i = 0; i < count; i++)
            {
                this.cmbEncoding.Items.Add(this.lstEncodings[i, 0]);
                if (string.Compare(this.lstEncodings[i, 1], defaultHeaderName, true) == 0)
                {
                    selectedIndex = i;
                }
            }
            this.cmbEncoding.SelectedIndex = selectedIndex;
        }

        /// <summary>
        /// The SMTP password is kept in the INI encrypted for the current user (DPAPI), as Base64.
        /// </summary>
        internal static string ProtectPassword(string password)
        {
            return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(password), null, DataProtectionScope.CurrentUser));
        }

        /// <summary>
        /// Reads back what ProtectPassword wrote; a password an earlier version stored as plain
        /// text is returned as it is.
        /// </summary>
        internal static string UnprotectPassword(string stored)
        {
            try
            {
                return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(stored), null, DataProtectionScope.CurrentUser));
            }
            catch (FormatException)
            {
                return stored;
            }
            catch (CryptographicException)
            {
                return stored;
            }
        }

        private void LoadConfig()
        {
            IniReader reader = new IniReader(this.strConfigFile);
            reader.Section = LookupString(14314);
            this.cmbEncoding.Text = reader.ReadString(LookupString(1138));
            this.txtSmtpServer.Text = reader.ReadString(LookupString(1038));
            this.txtUsername.Text = reader.ReadString(LookupString(1010));
            this.txtPassword.Text = UnprotectPassword(reader.ReadString(LookupString(14332)));
            this.chkOwnServer.Checked = reader.ReadBoolean(LookupString(1104));
            this.chkPort25.Checked = reader.ReadBoolean(LookupString(14344));
            this.chkAuth.Checked = reader.ReadBoolean(LookupString(14366));
            this.chkUseSSL.Checked = reader.ReadBoolean(LookupString(14410));
            this.chkOauth.Checked = reader.ReadBoolean(LookupString(14440));
            this.txtFEmail.Text = reader.ReadString(LookupString(2538));
            // A missing key keeps the box's value. Convert.ToDecimal rejects text that is not a
            // number, and NumericUpDown rejects values outside its range.
            this.nudPort.Value = Convert.ToDecimal(reader.ReadString(reader.Section, LookupString(14502), this.nudPort.Value.ToString()));
            this.nudGMailRetries.Value = Convert.ToDecimal(reader.ReadString(reader.Section, LookupString(14514), this.nudGMailRetries.Value.ToString()));
            // The values 0 to 3 map to the same index, and 5, 8, 10, 20 and 30 map to indices 4 to
            // 8. Any other stored number leaves the selection unchanged. Each assignment fires
            // cmbDelay_SelectedIndexChanged, which writes the same number back.
            this.intDelay = reader.ReadInteger(LookupString(14470));
            if (this.intDelay == 0)
            {
                this.cmbDelay.SelectedIndex = 0;
            }
            if (this.intDelay == 1)
            {
                this.cmbDelay.SelectedIndex = 1;
            }
            if (this.intDelay == 2)
            {
                this.cmbDelay.SelectedIndex = 2;
            }
            if (this.intDelay == 3)
            {
                this.cmbDelay.SelectedIndex = 3;
            }
            if (this.intDelay == 5)
            {
                this.cmbDelay.SelectedIndex = 4;
            }
            if (this.intDelay == 8)
            {
                this.cmbDelay.SelectedIndex = 5;
            }
            if (this.intDelay == 10)
            {
                this.cmbDelay.SelectedIndex = 6;
            }
            if (this.intDelay == 20)
            {
                this.cmbDelay.SelectedIndex = 7;
            }
            if (this.intDelay == 30)
            {
                this.cmbDelay.SelectedIndex = 8;
            }
            // This read is overridden in FormConfigMail_Load, which sets the box to unchecked
            // right after LoadConfig returns.
            this.chkLogin.Checked = reader.ReadBoolean(LookupString(35568));
        }

        private void chkAuth_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateAuthFields();
        }

        /// <summary>
        /// The username and password boxes are enabled only while chkAuth is checked.
        /// </summary>
        private void UpdateAuthFields()
        {
            this.txtUsername.Enabled = this.chkAuth.Checked;
            this.txtPassword.Enabled = this.chkAuth.Checked;
        }

        private void chkLogin_CheckedChanged(object sender, EventArgs e)
        {
            if (this.chkLogin.Checked)
            {
                this.txtSmtpServer.Enabled = false;
                this.txtUsername.Enabled = false;
                this.txtPassword.Enabled = false;
                this.chkAuth.Enabled = false;
                this.chkUseSSL.Enabled = false;
                // Forces index 3, which gives a delay of 3, before the delay list is disabled. The
                // server, login and security fields are locked at the same time.
                this.cmbDelay.SelectedIndex = 3;
                this.cmbDelay.Enabled = false;
            }
            else
            {
                this.txtSmtpServer.Enabled = true;
                this.txtUsername.Enabled = true;
                this.txtPassword.Enabled = true;
                this.chkAuth.Enabled = true;
                this.chkUseSSL.Enabled = true;
                this.cmbDelay.Enabled = true;
            }
        }

        /// <summary>
        /// This is the inverse of the mapping in LoadConfig. Indices 4 to 8 give 5, 8, 10, 20 and
        /// 30, and the other indices give their own number.
        /// </summary>
        private void cmbDelay_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.cmbDelay.SelectedIndex == 0)
            {
                this.intDelay = 0;
            }
            if (this.cmbDelay.SelectedIndex == 1)
            {
                this.intDelay = 1;
            }
            if (this.cmbDelay.SelectedIndex == 2)
            {
                this.intDelay = 2;
            }
            if (this.cmbDelay.SelectedIndex == 3)
            {
                this.intDelay = 3;
            }
            if (this.cmbDelay.SelectedIndex == 4)
            {
                this.intDelay = 5;
            }
            if (this.cmbDelay.SelectedIndex == 5)
            {
                this.intDelay = 8;
            }
            if (this.cmbDelay.SelectedIndex == 6)
            {
                this.intDelay = 10;
            }
            if (this.cmbDelay.SelectedIndex == 7)
            {
                this.intDelay = 20;
            }
            if (this.cmbDelay.SelectedIndex == 8)
            {
                this.intDelay = 30;
            }
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the looked-up target with the shell. Any failure is ignored.
                Process.Start(LookupString(35596));
            }
            catch
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The delay list gets only seven items here; FormConfigMail_Load replaces them. The port
        /// box allows 0 to 9999, the retry box starts at 15, and chkLogin is created hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormConfigMail));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkOauth = new System.Windows.Forms.CheckBox();
            this.btnHelp = new System.Windows.Forms.Button();
            this.panel4 = new System.Windows.Forms.Panel();
            this.cmbDelay = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtFEmail = new System.Windows.Forms.TextBox();
            this.chkLogin = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.nudPort = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.nudGMailRetries = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.chkAuth = new System.Windows.Forms.CheckBox();
            this.chkUseSSL = new System.Windows.Forms.CheckBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.chkPort25 = new System.Windows.Forms.CheckBox();
            this.txtUsername = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtSmtpServer = new System.Windows.Forms.TextBox();
            this.cntxMailProviderEntryCrud = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.modifyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chkOwnServer = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbEncoding = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.lblCaption = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.cmsProviders = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.providerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGMailRetries)).BeginInit();
            this.cntxMailProviderEntryCrud.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkOauth);
            this.groupBox1.Controls.Add(this.btnHelp);
            this.groupBox1.Controls.Add(this.panel4);
            this.groupBox1.Controls.Add(this.pictureBox1);
            this.groupBox1.Controls.Add(this.cmbDelay);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.txtFEmail);
            this.groupBox1.Controls.Add(this.chkLogin);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.nudPort);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.panel3);
            this.groupBox1.Controls.Add(this.nudGMailRetries);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Controls.Add(this.panel2);
            this.groupBox1.Controls.Add(this.chkAuth);
            this.groupBox1.Controls.Add(this.chkUseSSL);
            this.groupBox1.Controls.Add(this.txtPassword);
            this.groupBox1.Controls.Add(this.chkPort25);
            this.groupBox1.Controls.Add(this.txtUsername);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.txtSmtpServer);
            this.groupBox1.Controls.Add(this.chkOwnServer);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.cmbEncoding);
            this.groupBox1.Location = new System.Drawing.Point(12, 50);
            this.groupBox1.Name = LookupString(35646);
            this.groupBox1.Size = new System.Drawing.Size(397, 369);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            // 
            // chkOauth
            // 
            this.chkOauth.AutoSize = true;
            this.chkOauth.Font = new System.Drawing.Font(LookupString(50), 9.75F);
            this.chkOauth.ForeColor = System.Drawing.Color.Black;
            this.chkOauth.Location = new System.Drawing.Point(211, 156);
            this.chkOauth.Name = LookupString(2136);
            this.chkOauth.Size = new System.Drawing.Size(52, 20);
            this.chkOauth.TabIndex = 35;
            this.chkOauth.Text = LookupString(35668);
            this.chkOauth.UseVisualStyleBackColor = true;
            // 
            // btnHelp
            // 
            this.btnHelp.BackColor = System.Drawing.Color.FromArgb(37, 39, 43);
            this.btnHelp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnHelp.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.btnHelp.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(253, 67, 38);
            this.btnHelp.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(253, 67, 38);
            this.btnHelp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHelp.ForeColor = System.Drawing.Color.White;
            this.btnHelp.Image = ((System.Drawing.Image)(resources.GetObject(LookupString(35678))));
            this.btnHelp.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnHelp.Location = new System.Drawing.Point(274, 81);
            this.btnHelp.Name = LookupString(35714);
            this.btnHelp.Size = new System.Drawing.Size(108, 24);
            this.btnHelp.TabIndex = 34;
            this.btnHelp.Text = LookupString(35738);
            this.btnHelp.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnHelp.UseVisualStyleBackColor = false;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.LightGray;
            this.panel4.Location = new System.Drawing.Point(-2, 241);
            this.panel4.Name = LookupString(35758);
            this.panel4.Size = new System.Drawing.Size(408, 1);
            this.panel4.TabIndex = 32;
            // 
            // cmbDelay
            // 
            this.cmbDelay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDelay.Font = new System.Drawing.Font(LookupString(50), 9.75F);
            this.cmbDelay.FormattingEnabled = true;
            this.cmbDelay.Items.AddRange(new object[] {
            LookupString(35794),
            LookupString(35864),
            LookupString(35904),
            LookupString(35964),
            LookupString(36022),
            LookupString(36082),
            LookupString(36142)});
            this.cmbDelay.Location = new System.Drawing.Point(87, 201);
            this.cmbDelay.Name = LookupString(36204);
            this.cmbDelay.Size = new System.Drawing.Size(295, 24);
            this.cmbDelay.TabIndex = 31;
            this.cmbDelay.SelectedIndexChanged += new System.EventHandler(this.cmbDelay_SelectedIndexChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font(LookupString(50), 9.75F);
            this.label8.ForeColor = System.Drawing.Color.Black;
            this.label8.Location = new System.Drawing.Point(13, 204);
            this.label8.Name = LookupString(36254);
            this.label8.Size = new System.Drawing.Size(53, 16);
            this.label8.TabIndex = 30;
            this.label8.Text = LookupString(36280);
            // 
            // txtFEmail
            // 
            this.txtFEmail.Font = new System.Drawing.Font(LookupString(50), 9.75F);
            this.txtFEmail.Location = new System.Drawing.Point(233, 39);
            this.txtFEmail.Name = LookupString(2498);
            this.txtFEmail.Size = new System.Drawing.Size(149, 22);
            this.txtFEmail.TabIndex = 29;
            // 
            // chkLogin
            // 
            this.chkLogin.AutoSize = true;
            this.chkLogin.Font = new System.Drawing.Font(LookupString(50), 9.75F);
            this.chkLogin.ForeColor = System.Drawing.Color.Black;
            this.chkLogin.Location = new System.Drawing.Point(269, 156);
            this.chkLogin.Name = LookupString(2584);
            this.chkLogin.Size = new System.Drawing.Size(60, 20);
            this.chkLogin.TabIndex = 24;
            this.chkLogin.Text = LookupString(2628);
            this.chkLogin.UseVisualStyleBackColor = true;
            this.chkLogin.Visible = false;
            this.chkLogin.CheckedChanged += new System.EventHandler(this.chkLogin_CheckedChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font(LookupString(50), 9.75F);
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.Location = new System.Drawing.Point(204, 42);
            this.label7.Name = LookupString(36300);
            this.label7.Size = new System.Drawing.Size(23, 16);
            this.label7.TabIndex = 28;
            this.label7.Text = LookupString(36318);
            // 
            // nudPort
            // 
            this.nudPort.Font = new System.Drawing.Font(LookupString(50), 9.75F);
            this.nudPort.Location = new System.Drawing.Point(135, 40);
            this.nudPort.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.nudPort.Name = LookupString(2546);
            this.nudPort.Size = new System.Drawing.Size(62, 22);
            this.nudPort.TabIndex = 27;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font(LookupString(50), 9.75F);
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.Location = new System.Drawing.Point(61, 41);
            this.label6.Name = LookupString(36328);
            this.label6.Size = new System.Drawing.Size(35, 16);
            this.label6.TabIndex = 26;
            this.label6.Text = LookupString(2660);
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.LightGray;
            this.panel3.Location = new System.Drawing.Point(-3, 73);
            this.panel3.Name = LookupString(36350);
            this.panel3.Size = new System.Drawing.Size(410, 1);
            this.panel3.TabIndex = 25;
            // 
            // nudGMailRetries
            // 
            this.nudGMailRetries.Font = new System.Drawing.Font(LookupString(50), 9.75F);
            this.nudGMailRetries.Location = new System.Drawing.Point(299, 258);
            this.nudGMailRetries.Name = LookupString(2674);
            this.nudGMailRetries.Size = new System.Drawing.Size(35, 22);
            this.nudGMailRetries.TabIndex = 22;
            this.nudGMailRetries.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font(LookupString(50), 9.75F);
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.Location = new System.Drawing.Point(13, 260);
            this.label5.Name = LookupString(36386);
            this.label5.Size = new System.Drawing.Size(290, 16);
            this.label5.TabIndex = 21;
            this.label5.Text = LookupString(36420);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.LightGray;
            this.panel1.Location = new System.Drawing.Point(-1, 182);
            this.panel1.Name = LookupString(36516);
            this.panel1.Size = new System.Drawing.Size(410, 1);
            this.panel1.TabIndex = 20;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.LightGray;
            this.panel2.Location = new System.Drawing.Point(1, 299);
            this.panel2.Name = LookupString(36552);
            this.panel2.Size = new System.Drawing.Size(410, 1);
            this.panel2.TabIndex = 19;
            // 
            // chkAuth
            // 
            this.chkAuth.AutoSize = true;
            this.chkAuth.Font = new System.Drawing.Font(LookupString(50), 9.75F);
            this.chkAuth.ForeColor = System.Drawing.Color.Black;
            this.chkAuth.Location = new System.Drawing.Point(87, 85);
            this.chkAuth.Name = LookupString(734);
            this.chkAuth.Size = new System.Drawing.Size(115, 20);
            this.chkAuth.TabIndex = 11;
            this.chkAuth.Text = LookupString(36588);
            this.chkAuth.CheckedChanged += new System.EventHandler(this.chkAuth_CheckedChanged);
            // 
            // chkUseSSL
            // 
            this.chkUseSSL.AutoSize = true;
            this.chkUseSSL.Font = new System.Drawing.Font(LookupString(50), 9.75F);
            this.chkUseSSL.ForeColor = System.Drawing.Color.Black;
            this.chkUseSSL.Location = new System.Drawing.Point(87, 156);
            this.chkUseSSL.Name = LookupString(794);
            this.chkUseSSL.Size = new System.Drawing.Size(118, 20);
            this.chkUseSSL.TabIndex = 14;
            this.chkUseSSL.Text = LookupString(36616);
            // 
            // txtPassword
            // 
            this.txtPassword.Font = new System.Drawing.Font(LookupString(50), 9.75F);
            this.txtPassword.Location = new System.Drawing.Point(87, 132);
            this.txtPassword.Name = LookupString(842);
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(295, 22);
            this.txtPassword.TabIndex = 13;
            // 
            // chkPort25
            // 
            this.chkPort25.Font = new System.Drawing.Font(LookupString(50), 9.75F);
            this.chkPort25.ForeColor = System.Drawing.Color.Black;
            this.chkPort25.Location = new System.Drawing.Point(211, 339);
            this.chkPort25.Name = LookupString(870);
            this.chkPort25.Size = new System.Drawing.Size(112, 21);
            this.chkPort25.TabIndex = 17;
            this.chkPort25.Text = LookupString(898);
            // 
            // txtUsername
            // 
            this.txtUsername.Font = new System.Drawing.Font(LookupString(50), 9.75F);
            this.txtUsername.Location = new System.Drawing.Point(87, 108);
            this.txtUsername.Name = LookupString(938);
            this.txtUsername.Size = new System.Drawing.Size(295, 22);
            this.txtUsername.TabIndex = 12;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font(LookupString(50), 9.75F);
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Location = new System.Drawing.Point(13, 135);
            this.label3.Name = LookupString(36646);
            this.label3.Size = new System.Drawing.Size(71, 16);
            this.label3.TabIndex = 2;
            this.label3.Text = LookupString(36676);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font(LookupString(50), 9.75F);
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(13, 111);
            this.label2.Name = LookupString(35004);
            this.label2.Size = new System.Drawing.Size(70, 16);
            this.label2.TabIndex = 1;
            this.label2.Text = LookupString(36698);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font(LookupString(50), 9.75F);
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.Location = new System.Drawing.Point(61, 16);
            this.label4.Name = LookupString(1022);
            this.label4.Size = new System.Drawing.Size(58, 16);
            this.label4.TabIndex = 0;
            this.label4.Text = LookupString(36726);
            // 
            // txtSmtpServer
            // 
            this.txtSmtpServer.ContextMenuStrip = this.cntxMailProviderEntryCrud;
            this.txtSmtpServer.Location = new System.Drawing.Point(135, 13);
            this.txtSmtpServer.Name = LookupString(1056);
            this.txtSmtpServer.Size = new System.Drawing.Size(247, 20);
            this.txtSmtpServer.TabIndex = 10;
            // 
            // cntxMailProviderEntryCrud
            // 
            this.cntxMailProviderEntryCrud.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.modifyToolStripMenuItem});
            this.cntxMailProviderEntryCrud.Name = LookupString(36746);
            this.cntxMailProviderEntryCrud.Size = new System.Drawing.Size(110, 26);
            // 
            // modifyToolStripMenuItem
            // 
            this.modifyToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.removeToolStripMenuItem});
            this.modifyToolStripMenuItem.Name = LookupString(36784);
            this.modifyToolStripMenuItem.Size = new System.Drawing.Size(109, 22);
            this.modifyToolStripMenuItem.Text = LookupString(35480);
            // 
            // removeToolStripMenuItem
            // 
            this.removeToolStripMenuItem.Name = LookupString(36834);
            this.removeToolStripMenuItem.Size = new System.Drawing.Size(96, 22);
            this.removeToolStripMenuItem.Text = LookupString(36880);
            // 
            // chkOwnServer
            // 
            this.chkOwnServer.Font = new System.Drawing.Font(LookupString(50), 9.75F);
            this.chkOwnServer.ForeColor = System.Drawing.Color.Black;
            this.chkOwnServer.Location = new System.Drawing.Point(87, 339);
            this.chkOwnServer.Name = LookupString(1080);
            this.chkOwnServer.Size = new System.Drawing.Size(122, 20);
            this.chkOwnServer.TabIndex = 18;
            this.chkOwnServer.Text = LookupString(1104);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font(LookupString(50), 9.75F);
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(13, 317);
            this.label1.Name = LookupString(36892);
            this.label1.Size = new System.Drawing.Size(53, 16);
            this.label1.TabIndex = 15;
            this.label1.Text = LookupString(36918);
            // 
            // cmbEncoding
            // 
            this.cmbEncoding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEncoding.Location = new System.Drawing.Point(87, 316);
            this.cmbEncoding.Name = LookupString(1154);
            this.cmbEncoding.Size = new System.Drawing.Size(295, 21);
            this.cmbEncoding.TabIndex = 5;
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.FromArgb(37, 39, 43);
            this.btnOK.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnOK.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.btnOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(253, 67, 38);
            this.btnOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(253, 67, 38);
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOK.Font = new System.Drawing.Font(LookupString(50), 9.75F);
            this.btnOK.ForeColor = System.Drawing.Color.White;
            this.btnOK.Location = new System.Drawing.Point(307, 425);
            this.btnOK.Name = LookupString(36936);
            this.btnOK.Size = new System.Drawing.Size(87, 27);
            this.btnOK.TabIndex = 28;
            this.btnOK.Text = LookupString(36974);
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // lblCaption
            // 
            this.lblCaption.BackColor = System.Drawing.Color.FromArgb(37, 39, 43);
            this.lblCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblCaption.Font = new System.Drawing.Font(LookupString(50), 12F);
            this.lblCaption.ForeColor = System.Drawing.Color.White;
            this.lblCaption.Location = new System.Drawing.Point(0, 0);
            this.lblCaption.Name = LookupString(24330);
            this.lblCaption.Size = new System.Drawing.Size(421, 23);
            this.lblCaption.TabIndex = 29;
            this.lblCaption.Text = LookupString(36998);
            this.lblCaption.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject(LookupString(30226))));
            this.pictureBox1.Location = new System.Drawing.Point(6, 14);
            this.pictureBox1.Name = LookupString(30262);
            this.pictureBox1.Size = new System.Drawing.Size(48, 48);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 30;
            this.pictureBox1.TabStop = false;
            // 
            // cmsProviders
            // 
            this.cmsProviders.Name = LookupString(36746);
            this.cmsProviders.Size = new System.Drawing.Size(61, 4);
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.Color.FromArgb(37, 39, 43);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.providerToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 23);
            this.menuStrip1.Name = LookupString(37040);
            this.menuStrip1.Size = new System.Drawing.Size(421, 24);
            this.menuStrip1.TabIndex = 39;
            this.menuStrip1.Text = LookupString(3506);
            // 
            // providerToolStripMenuItem
            // 
            this.providerToolStripMenuItem.ForeColor = System.Drawing.Color.Gainsboro;
            this.providerToolStripMenuItem.Name = LookupString(37070);
            this.providerToolStripMenuItem.Size = new System.Drawing.Size(92, 20);
            this.providerToolStripMenuItem.Text = LookupString(37130);
            // 
            // FormConfigMail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(243, 243, 243);
            this.ClientSize = new System.Drawing.Size(421, 460);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = LookupString(37160);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormConfigMail_FormClosing);
            this.Load += new System.EventHandler(this.FormConfigMail_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGMailRetries)).EndInit();
            this.cntxMailProviderEntryCrud.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
