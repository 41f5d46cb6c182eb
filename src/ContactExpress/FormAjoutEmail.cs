/*
 * Turns pasted text into a preview of plausible e-mail addresses, then hands them to the main
 * window. Every edit of the rich text box rebuilds the list view from scratch. Each line first
 * loses any character outside an allowed set read from string resources. It then goes through
 * shape checks, and each survivor is shown checked on a green background. Validate copies every
 * checked item into the main form's EMail_Ajout_Manuel list and closes; cancel only closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AppResources;
using Lookup;

namespace ContactExpress
{
    public class FormAjoutEmail : System.Windows.Forms.Form
    {
        public FormAjoutEmail()
        {
            InitializeComponent();
            this.Text = LauncherHost.AppTitle;
            // These captions come from resource ids passed through LauncherHost.ReadIniEntry and
            // replace the texts InitializeComponent assigned, so InitializeComponent must run
            // first.
            labelTypeEmail.Text = (string)LauncherHost.ReadIniEntry(GetStringResource(24608));
            buttonCancel.Text = (string)LauncherHost.ReadIniEntry(GetStringResource(23836));
            buttonValidate.Text = (string)LauncherHost.ReadIniEntry(GetStringResource(23844));
        }

        private static string GetStringResource(int id)
        {
            return (string)StringResources.GetString(id);
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void buttonValidate_Click(Object e, EventArgs o)
        {
            foreach (ListViewItem item in listViewEmails.CheckedItems)
            {
                ((FormMain)(LauncherHost.MainForm)).EMail_Ajout_Manuel.Add(item.Text.Trim());
            }

            Close();
        }

        private void richTextBoxEmails_TextChanged(object sender, EventArgs e)
        {
            // Clearing first keeps the preview in step with the whole current text, including
            // deleted lines.
            listViewEmails.Clear();
            pictureBoxInputHint.Visible = false;
            string allowedChars = GetStringResource(23966);
            string[] lines = richTextBoxEmails.Lines;

            for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
            {
                string originalLine = lines[lineIndex];
                string email = originalLine;

                for (int charIndex = 0; charIndex < originalLine.Length; charIndex++)
                {
                    char current = originalLine[charIndex];
                    // Replace strips every occurrence at once, so a repeated disallowed character
                    // is already gone when the loop reaches it again.
                    if (!allowedChars.Contains(current.ToString()))
                        email = email.Replace(current.ToString(), string.Empty);
                }

                // Exactly one '@' is required.
                if (email.Split('@').Length != 2)
                    continue;

                if (email.LastIndexOf('.') + 2 >= email.Trim().Length)
                    continue;

                // A dot found only before the '@' fails here.
                if (email.LastIndexOf('.') <= email.LastIndexOf('@'))
                    continue;

                // Accepted lengths run from 8 to 149 characters.
                if (email.Length <= 7 || email.Length >= 150)
                    continue;

                ListViewItem item = new ListViewItem();
                item.BackColor = Color.LightGreen;
                item.Text = email.Trim();
                item.Checked = true;
                listViewEmails.Items.Add(item);
            }

            // Once more than five addresses are listed, the list hint is hidden.
            if (listViewEmails.Items.Count > 5)
            {
                pictureBoxListHint.Visible = false;
            }
        }

        private void FormAjoutEmail_Load(Object e, EventArgs o)
        {
            richTextBoxEmails.Focus();
            richTextBoxEmails.Select();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAjoutEmail));
            buttonCancel = new System.Windows.Forms.Button();
            groupBoxMain = new System.Windows.Forms.GroupBox();
            pictureBoxListHint = new System.Windows.Forms.PictureBox();
            pictureBoxInputHint = new System.Windows.Forms.PictureBox();
            webBrowser = new System.Windows.Forms.WebBrowser();
            listViewEmails = new System.Windows.Forms.ListView();
            buttonValidate = new System.Windows.Forms.Button();
            richTextBoxEmails = new System.Windows.Forms.RichTextBox();
            labelTypeEmail = new System.Windows.Forms.Label();
            groupBoxMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBoxListHint)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBoxInputHint)).BeginInit();
            SuspendLayout();
            // 
            // buttonCancel
            // 
            buttonCancel.BackColor = Color.FromArgb(37, 39, 43);
            buttonCancel.Cursor = Cursors.Hand;
            buttonCancel.FlatAppearance.BorderColor = Color.Black;
            buttonCancel.FlatAppearance.MouseDownBackColor = Color.FromArgb(253, 67, 38);
            buttonCancel.FlatAppearance.MouseOverBackColor = Color.FromArgb(253, 67, 38);
            buttonCancel.FlatStyle = FlatStyle.Flat;
            buttonCancel.Font = new Font(GetStringResource(50), 9.75f);
            buttonCancel.ForeColor = Color.White;
            buttonCancel.Location = new Point(360, 243);
            buttonCancel.Name = GetStringResource(24102);
            buttonCancel.Size = new Size(91, 27);
            buttonCancel.TabIndex = 13;
            buttonCancel.Text = GetStringResource(24132);
            buttonCancel.UseVisualStyleBackColor = false;
            buttonCancel.Click += buttonCancel_Click;
            // 
            // groupBoxMain
            // 
            groupBoxMain.Controls.Add(pictureBoxListHint);
            groupBoxMain.Controls.Add(pictureBoxInputHint);
            groupBoxMain.Controls.Add(webBrowser);
            groupBoxMain.Controls.Add(listViewEmails);
            groupBoxMain.Controls.Add(buttonCancel);
            groupBoxMain.Controls.Add(buttonValidate);
            groupBoxMain.Controls.Add(richTextBoxEmails);
            groupBoxMain.Location = new Point(4, 25);
            groupBoxMain.Name = GetStringResource(24152);
            groupBoxMain.Size = new Size(554, 278);
            groupBoxMain.TabIndex = 14;
            groupBoxMain.TabStop = false;
            // 
            // pictureBoxListHint
            // 
            pictureBoxListHint.Image = ((System.Drawing.Image)(resources.GetObject(GetStringResource(24478))));
            pictureBoxListHint.Location = new Point(401, 106);
            pictureBoxListHint.Name = GetStringResource(24524);
            pictureBoxListHint.Size = new Size(32, 32);
            pictureBoxListHint.SizeMode = PictureBoxSizeMode.AutoSize;
            pictureBoxListHint.TabIndex = 20;
            pictureBoxListHint.TabStop = false;
            // 
            // pictureBoxInputHint
            // 
            pictureBoxInputHint.BackColor = Color.White;
            pictureBoxInputHint.Image = ((System.Drawing.Image)(resources.GetObject(GetStringResource(24402))));
            pictureBoxInputHint.Location = new Point(112, 106);
            pictureBoxInputHint.Name = GetStringResource(24446);
            pictureBoxInputHint.Size = new Size(32, 32);
            pictureBoxInputHint.SizeMode = PictureBoxSizeMode.AutoSize;
            pictureBoxInputHint.TabIndex = 17;
            pictureBoxInputHint.TabStop = false;
            // 
            // webBrowser
            // 
            webBrowser.Location = new Point(19, 205);
            webBrowser.MinimumSize = new Size(20, 20);
            webBrowser.Name = GetStringResource(24172);
            webBrowser.Size = new Size(222, 45);
            webBrowser.TabIndex = 20;
            webBrowser.Visible = false;
            // 
            // listViewEmails
            // 
            listViewEmails.BackColor = Color.FromArgb(238, 244, 243);
            listViewEmails.CheckBoxes = true;
            listViewEmails.Location = new Point(280, 16);
            listViewEmails.Name = GetStringResource(4792);
            listViewEmails.Size = new Size(268, 221);
            listViewEmails.TabIndex = 18;
            listViewEmails.UseCompatibleStateImageBehavior = false;
            listViewEmails.View = View.List;
            // 
            // buttonValidate
            // 
            buttonValidate.BackColor = Color.FromArgb(37, 39, 43);
            buttonValidate.Cursor = Cursors.Hand;
            buttonValidate.FlatAppearance.BorderColor = Color.Black;
            buttonValidate.FlatAppearance.MouseDownBackColor = Color.FromArgb(253, 67, 38);
            buttonValidate.FlatAppearance.MouseOverBackColor = Color.FromArgb(253, 67, 38);
            buttonValidate.FlatStyle = FlatStyle.Flat;
            buttonValidate.Font = new Font(GetStringResource(50), 9.75f);
            buttonValidate.ForeColor = Color.White;
            buttonValidate.Location = new Point(457, 243);
            buttonValidate.Name = GetStringResource(24244);
            buttonValidate.Size = new Size(91, 27);
            buttonValidate.TabIndex = 17;
            buttonValidate.Text = GetStringResource(24274);
            buttonValidate.UseVisualStyleBackColor = false;
            buttonValidate.Click += buttonValidate_Click;
            // 
            // richTextBoxEmails
            // 
            richTextBoxEmails.BackColor = Color.White;
            richTextBoxEmails.BorderStyle = BorderStyle.FixedSingle;
            richTextBoxEmails.Font = new Font(GetStringResource(50), 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            richTextBoxEmails.Location = new Point(6, 16);
            richTextBoxEmails.MaxLength = 20000;
            richTextBoxEmails.Name = GetStringResource(24294);
            richTextBoxEmails.Size = new Size(268, 254);
            richTextBoxEmails.TabIndex = 17;
            richTextBoxEmails.Text = "";
            richTextBoxEmails.TextChanged += richTextBoxEmails_TextChanged;
            // 
            // labelTypeEmail
            // 
            labelTypeEmail.BackColor = Color.FromArgb(37, 39, 43);
            labelTypeEmail.Dock = DockStyle.Top;
            labelTypeEmail.Font = new Font(GetStringResource(50), 12f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            labelTypeEmail.ForeColor = Color.White;
            labelTypeEmail.Location = new Point(0, 0);
            labelTypeEmail.Name = GetStringResource(24330);
            labelTypeEmail.Size = new Size(564, 23);
            labelTypeEmail.TabIndex = 10;
            labelTypeEmail.Text = GetStringResource(24616);
            labelTypeEmail.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // FormAjoutEmail
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(243, 243, 243);
            ClientSize = new Size(564, 308);
            Controls.Add(groupBoxMain);
            Controls.Add(labelTypeEmail);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Icon = ((System.Drawing.Icon)(resources.GetObject(GetStringResource(4880))));
            MaximizeBox = false;
            Name = GetStringResource(24656);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Load += FormAjoutEmail_Load;
            groupBoxMain.ResumeLayout(false);
            groupBoxMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBoxListHint)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBoxInputHint)).EndInit();
            ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private Button buttonCancel;
        private GroupBox groupBoxMain;
        private Label labelTypeEmail;
        private RichTextBox richTextBoxEmails;
        private Button buttonValidate;
        private ListView listViewEmails;
        private WebBrowser webBrowser;
        private PictureBox pictureBoxListHint;
        private PictureBox pictureBoxInputHint;
    }
}
