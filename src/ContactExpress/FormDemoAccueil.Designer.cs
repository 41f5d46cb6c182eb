namespace ContactExpress
{
    using System;
    using System.Diagnostics;
    using AppResources;

	public partial class FormDemoAccueil : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox pictureBoxLogo;
		private System.Windows.Forms.GroupBox groupBoxInfo;
		private System.Windows.Forms.Label labelVersion;
		private System.Windows.Forms.RichTextBox richTextBoxInfo;
		private System.Windows.Forms.TextBox textBoxFocus;
		private System.Windows.Forms.Button buttonDemoMode;
		private System.Windows.Forms.Button buttonActivate;
		private System.Windows.Forms.Button buttonExit;

		public FormDemoAccueil()
		{
            Startup.StartupHelper.PrepareForm(this);
            InitializeComponent();
        }

        private void richTextBoxInfo_LinkClicked(object e, System.Windows.Forms.LinkClickedEventArgs o)
        {
            try
            {
                Process.Start((string)LauncherHost.LastMessage);
            }
            catch
            {
            }

        }

        private void FormDemoAccueil_Load(object e, EventArgs o)
        {
            Text = LauncherHost.AppTitle;
            textBoxFocus.Focus();
            labelVersion.Text = (string)LauncherHost.ReadIniValue(Name, Lookup.StringResources.GetString(9138));
            richTextBoxInfo.Text = string.Concat(
                ((string)LauncherHost.ReadIniValue(Name, Lookup.StringResources.GetString(9146))).Replace((string)Lookup.StringResources.GetString(15614), (string)LauncherHost.AppTitle),
                (string)Lookup.StringResources.GetString(30206),
                (string)LauncherHost.ReadIniValue(Name, Lookup.StringResources.GetString(9154)),
                ((string)LauncherHost.LastMessage).Replace((string)Lookup.StringResources.GetString(18216), string.Empty).Replace((string)Lookup.StringResources.GetString(8496), string.Empty));
            buttonActivate.Text = ((string)LauncherHost.ReadIniValue(Name, Lookup.StringResources.GetString(9162))).ToUpper();
            buttonDemoMode.Text = (string)LauncherHost.ReadIniValue(Name, Lookup.StringResources.GetString(30218));
            buttonExit.Text = (string)LauncherHost.ReadIniValue(Name, Lookup.StringResources.GetString(9170));
        }

        private void richTextBoxInfo_Enter(object e, EventArgs o)
        {
            textBoxFocus.Focus();
        }

        private void buttonActivate_Click(object e, EventArgs o)
        {
            LauncherHost.IsSilent = true;
            Close();
        }

        private void buttonDemoMode_Click(object e, EventArgs o)
        {
            new FormLicence().ShowDialog();
            if (LauncherHost.IsServiceRunning)
            {
                Close();
            }
            if (LauncherHost.IsDownloadComplete)
            {
                Close();
            }
        }

        private void textBoxFocus_KeyPress(object e, System.Windows.Forms.KeyPressEventArgs o)
        {
            if (o.KeyChar == '\r')
            {
                o.Handled = true;
                buttonActivate_Click(this, new EventArgs());
            }
        }

        private void buttonExit_Click(object e, EventArgs o)
        {
            LauncherHost.OpenLaunchTarget();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		//
		// REMARQUE : la procédure suivante est requise par le Concepteur Windows Form
		// Elle peut être modifiée en utilisant le Concepteur Windows Form.  
		// Ne la modifiez pas en utilisant l'éditeur de code.
		//
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = 
                new System.ComponentModel.ComponentResourceManager(typeof(FormDemoAccueil));
            pictureBoxLogo = new System.Windows.Forms.PictureBox();
            groupBoxInfo = new System.Windows.Forms.GroupBox();
            richTextBoxInfo = new System.Windows.Forms.RichTextBox();
            labelVersion = new System.Windows.Forms.Label();
            textBoxFocus = new System.Windows.Forms.TextBox();
            buttonDemoMode = new System.Windows.Forms.Button();
            buttonActivate = new System.Windows.Forms.Button();
            buttonExit = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(pictureBoxLogo)).BeginInit();
            groupBoxInfo.SuspendLayout();
            SuspendLayout();
            // 
            // pictureBoxLogo
            // 
            pictureBoxLogo.Image = ((System.Drawing.Image)(resources.GetObject("hTnL8ECVpP.Image")));
            pictureBoxLogo.Location = new System.Drawing.Point(413, 35);
            pictureBoxLogo.Name = "PictureBox_ContactExpress";
            pictureBoxLogo.Size = new System.Drawing.Size(48, 48);
            pictureBoxLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            pictureBoxLogo.TabIndex = 20;
            pictureBoxLogo.TabStop = false;
            // 
            // groupBoxInfo
            // 
            groupBoxInfo.BackColor = System.Drawing.Color.White;
            groupBoxInfo.Controls.Add(richTextBoxInfo);
            groupBoxInfo.Location = new System.Drawing.Point(12, 24);
            groupBoxInfo.Name = "";
            groupBoxInfo.Size = new System.Drawing.Size(395, 151);
            groupBoxInfo.TabIndex = 17;
            groupBoxInfo.TabStop = false;
            // 
            // richTextBoxInfo
            // 
            richTextBoxInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            richTextBoxInfo.Cursor = System.Windows.Forms.Cursors.Default;
            richTextBoxInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            richTextBoxInfo.Location = new System.Drawing.Point(10, 19);
            richTextBoxInfo.Name = "Richtextbox_Label";
            richTextBoxInfo.Size = new System.Drawing.Size(379, 126);
            richTextBoxInfo.TabIndex = 22;
            richTextBoxInfo.Text = resources.GetString((string)Lookup.StringResources.GetString(30320));
            richTextBoxInfo.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(richTextBoxInfo_LinkClicked);
            richTextBoxInfo.Enter += new System.EventHandler(richTextBoxInfo_Enter);
            // 
            // labelVersion
            // 
            labelVersion.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(37)))), ((int)(((byte)(39)))), ((int)(((byte)(43)))));
            labelVersion.Dock = System.Windows.Forms.DockStyle.Top;
            labelVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            labelVersion.ForeColor = System.Drawing.Color.White;
            labelVersion.Location = new System.Drawing.Point(0, 0);
            labelVersion.Name = "Label_Version";
            labelVersion.Size = new System.Drawing.Size(469, 23);
            labelVersion.TabIndex = 16;
            labelVersion.Text = "ContactExpress Demo";
            labelVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // textBoxFocus
            // 
            textBoxFocus.Location = new System.Drawing.Point(136, 109);
            textBoxFocus.Name = "";
            textBoxFocus.Size = new System.Drawing.Size(100, 20);
            textBoxFocus.TabIndex = 22;
            textBoxFocus.KeyPress += new System.Windows.Forms.KeyPressEventHandler(textBoxFocus_KeyPress);
            // 
            // buttonDemoMode
            // 
            buttonDemoMode.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(37)))), ((int)(((byte)(39)))), ((int)(((byte)(43)))));
            buttonDemoMode.Cursor = System.Windows.Forms.Cursors.Hand;
            buttonDemoMode.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            buttonDemoMode.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(67)))), ((int)(((byte)(38)))));
            buttonDemoMode.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(67)))), ((int)(((byte)(38)))));
            buttonDemoMode.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            buttonDemoMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            buttonDemoMode.ForeColor = System.Drawing.Color.White;
            buttonDemoMode.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            buttonDemoMode.Location = new System.Drawing.Point(109, 194);
            buttonDemoMode.Name = "Button_DemoMode";
            buttonDemoMode.Size = new System.Drawing.Size(91, 27);
            buttonDemoMode.TabIndex = 23;
            buttonDemoMode.Text = (string)Lookup.StringResources.GetString(30486);
            buttonDemoMode.UseVisualStyleBackColor = false;
            buttonDemoMode.Click += new System.EventHandler(buttonDemoMode_Click);
            // 
            // buttonActivate
            // 
            buttonActivate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(67)))), ((int)(((byte)(38)))));
            buttonActivate.Cursor = System.Windows.Forms.Cursors.Hand;
            buttonActivate.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(37)))), ((int)(((byte)(39)))), ((int)(((byte)(43)))));
            buttonActivate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            buttonActivate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            buttonActivate.ForeColor = System.Drawing.Color.White;
            buttonActivate.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            buttonActivate.Location = new System.Drawing.Point(206, 194);
            buttonActivate.Name = "Button_ActivateSoft";
            buttonActivate.Size = new System.Drawing.Size(201, 27);
            buttonActivate.TabIndex = 24;
            buttonActivate.Text = "Label_Active";
            buttonActivate.UseVisualStyleBackColor = false;
            buttonActivate.Click += new System.EventHandler(buttonActivate_Click);
            // 
            // buttonExit
            // 
            buttonExit.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(37)))), ((int)(((byte)(39)))), ((int)(((byte)(43)))));
            buttonExit.Cursor = System.Windows.Forms.Cursors.Hand;
            buttonExit.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            buttonExit.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(67)))), ((int)(((byte)(38)))));
            buttonExit.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(67)))), ((int)(((byte)(38)))));
            buttonExit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            buttonExit.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            buttonExit.ForeColor = System.Drawing.Color.White;
            buttonExit.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            buttonExit.Location = new System.Drawing.Point(12, 194);
            buttonExit.Name = "Button_Exit";
            buttonExit.Size = new System.Drawing.Size(91, 27);
            buttonExit.TabIndex = 25;
            buttonExit.Text = "Label_Exit";
            buttonExit.UseVisualStyleBackColor = false;
            buttonExit.Click += new System.EventHandler(buttonExit_Click);
            // 
            // FormDemoAccueil
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(243)))), ((int)(((byte)(243)))));
            ClientSize = new System.Drawing.Size(469, 228);
            Controls.Add(pictureBoxLogo);
            Controls.Add(buttonExit);
            Controls.Add(buttonActivate);
            Controls.Add(buttonDemoMode);
            Controls.Add(groupBoxInfo);
            Controls.Add(labelVersion);
            Controls.Add(textBoxFocus);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = (string)Lookup.StringResources.GetString(30600);
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "ContactExpress Demo";
            Load += new System.EventHandler(FormDemoAccueil_Load);
            ((System.ComponentModel.ISupportInitialize)(pictureBoxLogo)).EndInit();
            groupBoxInfo.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
