/*
 * Shows a borderless, centered, top-most splash form. Load fills its labels and picks its icons
 * from LauncherHost. Shown waits for a connection before filling in the license text. A one-second
 * timer then ends the whole application.
 */
namespace ContactExpress
{
    using AppResources;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class FormSplashScreen : Form
    {
        /// <summary>
        /// Counts timer ticks; only timerExit_Tick changes it, and it never resets.
        /// </summary>
        private int tickCount;
        private IContainer components;
        private PictureBox pictureBackground;
        private Label lblTitle;
        private Label lblLicense;
        private Label lblStatus;
        private Label lblWelcome;
        private TextBox txtFocus;
        private PictureBox pbAction;
        public System.Windows.Forms.Timer timerExit;
        private PictureBox pbLoading;
        private PictureBox pbStatusIcon;

        public FormSplashScreen()
        {
            this.InitializeComponent();
        }

        private void FormSplashScreen_Load(object sender, EventArgs e)
        {
            this.lblTitle.Text = (string)GetLocalizedString(54168);
            this.lblStatus.Text = LauncherHost.AppTitle;
            this.txtFocus.Select();
            this.pbAction.Image = LauncherHost.LanguageFlag;
            // The early return means the user-name checks below never run offline, so pbLoading
            // stays hidden and only the moved status icon shows.
            if (LauncherHost.IsOffline)
            {
                this.pbStatusIcon.Image = Properties.Resources.OfflineStatusIcon();
                this.pbStatusIcon.Top = this.pbStatusIcon.Top - 30;
                this.pbStatusIcon.Left = this.pbStatusIcon.Left + 10;
                this.pbLoading.Visible = false;
                return;
            }
            // Both checks run in turn, so if the upper-cased name contains both strings, the
            // second wins and pbStatusIcon is shown.
            if (((string)LauncherHost.UserName).ToUpper().Contains((string)GetLocalizedString(15100)))
            {
                this.pbLoading.Visible = true;
                this.pbStatusIcon.Visible = false;
            }
            if (((string)LauncherHost.UserName).ToUpper().Contains((string)GetLocalizedString(14136)))
            {
                this.pbLoading.Visible = false;
                this.pbStatusIcon.Visible = true;
            }
        }

        private void FormSplashScreen_Shown(object sender, EventArgs e)
        {
            // DoEvents keeps window messages, including timer ticks, flowing while this waits.
            while (!LauncherHost.IsConnected)
            {
                Application.DoEvents();
            }
            this.lblLicense.Visible = true;
            if (LauncherHost.IsServiceRunning)
            {
                this.lblLicense.Text = (string)LauncherHost.ReadPrimaryKey();
            }
            else
            {
                this.lblLicense.Text = (string)LauncherHost.ReadIniValue(GetLocalizedString(25248), GetLocalizedString(34774));
            }
        }

        private void timerExit_Tick(object sender, EventArgs e)
        {
            this.tickCount++;
            // With a 1000 ms interval, Exit first runs on the eleventh tick, about eleven seconds
            // after the timer starts.
            if (this.tickCount > 10)
            {
                Application.Exit();
                this.Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager manager = new ComponentResourceManager(typeof(FormSplashScreen));
            this.pictureBackground = new PictureBox();
            this.lblTitle = new Label();
            this.lblLicense = new Label();
            this.lblStatus = new Label();
            this.lblWelcome = new Label();
            this.txtFocus = new TextBox();
            this.pbAction = new PictureBox();
            this.timerExit = new System.Windows.Forms.Timer(this.components);
            this.pbLoading = new PictureBox();
            this.pbStatusIcon = new PictureBox();
            ((ISupportInitialize)this.pictureBackground).BeginInit();
            ((ISupportInitialize)this.pbAction).BeginInit();
            ((ISupportInitialize)this.pbLoading).BeginInit();
            ((ISupportInitialize)this.pbStatusIcon).BeginInit();
            this.SuspendLayout();

            this.pictureBackground.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pictureBackground.BackColor = Color.White;
            this.pictureBackground.BorderStyle = BorderStyle.FixedSingle;
            this.pictureBackground.Location = new Point(0, 0);
            this.pictureBackground.Name = (string)GetLocalizedString(54230);
            this.pictureBackground.Size = new Size(482, 278);
            this.pictureBackground.TabIndex = 7;
            this.pictureBackground.TabStop = false;

            this.lblTitle.BackColor = Color.White;
            this.lblTitle.Font = new Font((string)GetLocalizedString(50), 6.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblTitle.ForeColor = Color.White;
            this.lblTitle.Image = (Image)manager.GetObject((string)GetLocalizedString(34818));
            this.lblTitle.Location = new Point(3, 252);
            this.lblTitle.Name = (string)GetLocalizedString(34862);
            this.lblTitle.Size = new Size(476, 19);
            this.lblTitle.TabIndex = 14;
            this.lblTitle.Text = (string)GetLocalizedString(54278);
            this.lblTitle.TextAlign = ContentAlignment.MiddleCenter;

            this.lblLicense.BackColor = Color.Transparent;
            this.lblLicense.Font = new Font((string)GetLocalizedString(50), 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblLicense.ForeColor = Color.FromArgb(20, 20, 20);
            this.lblLicense.Location = new Point(233, 222);
            this.lblLicense.Name = (string)GetLocalizedString(35004);
            this.lblLicense.Size = new Size(242, 24);
            this.lblLicense.TabIndex = 31;
            this.lblLicense.Text = (string)GetLocalizedString(1010);
            this.lblLicense.TextAlign = ContentAlignment.MiddleRight;
            this.lblLicense.Visible = false;

            this.lblStatus.BackColor = Color.Transparent;
            this.lblStatus.Font = new Font((string)GetLocalizedString(50), 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblStatus.ForeColor = Color.FromArgb(20, 20, 20);
            this.lblStatus.Location = new Point(12, 222);
            this.lblStatus.Name = (string)GetLocalizedString(54330);
            this.lblStatus.Size = new Size(178, 24);
            this.lblStatus.TabIndex = 32;
            this.lblStatus.Text = (string)GetLocalizedString(54352);
            this.lblStatus.TextAlign = ContentAlignment.MiddleCenter;
            this.lblStatus.Visible = false;

            this.lblWelcome.BackColor = Color.White;
            this.lblWelcome.Font = new Font((string)GetLocalizedString(50), 6.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblWelcome.ForeColor = Color.DimGray;
            this.lblWelcome.Location = new Point(3, 2);
            this.lblWelcome.Name = (string)GetLocalizedString(54364);
            this.lblWelcome.Size = new Size(476, 12);
            this.lblWelcome.TabIndex = 33;
            this.lblWelcome.Text = (string)GetLocalizedString(54386);
            this.lblWelcome.TextAlign = ContentAlignment.MiddleCenter;

            this.txtFocus.Location = new Point(124, 112);
            this.txtFocus.Name = (string)GetLocalizedString(4852);
            this.txtFocus.Size = new Size(10, 20);
            this.txtFocus.TabIndex = 35;
            this.txtFocus.Visible = false;

            this.pbAction.Cursor = Cursors.Default;
            this.pbAction.Image = (Image)manager.GetObject((string)GetLocalizedString(54478));
            this.pbAction.Location = new Point(451, 249);
            this.pbAction.Name = (string)GetLocalizedString(54528);
            this.pbAction.Size = new Size(24, 24);
            this.pbAction.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pbAction.TabIndex = 40;
            this.pbAction.TabStop = false;
            this.pbAction.Tag = GetLocalizedString(13932);

            this.timerExit.Enabled = true;
            this.timerExit.Interval = 1000;
            this.timerExit.Tick += new EventHandler(this.timerExit_Tick);

            this.pbLoading.BackColor = Color.Transparent;
            this.pbLoading.Image = (Image)manager.GetObject((string)GetLocalizedString(31964));
            this.pbLoading.Location = new Point(53, 112);
            this.pbLoading.Name = (string)GetLocalizedString(32004);
            this.pbLoading.Size = new Size(400, 52);
            this.pbLoading.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pbLoading.TabIndex = 41;
            this.pbLoading.TabStop = false;

            this.pbStatusIcon.BackColor = Color.White;
            this.pbStatusIcon.Image = (Image)manager.GetObject((string)GetLocalizedString(31358));
            this.pbStatusIcon.Location = new Point(95, 85);
            this.pbStatusIcon.Name = (string)GetLocalizedString(31398);
            this.pbStatusIcon.Size = new Size(300, 54);
            this.pbStatusIcon.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pbStatusIcon.TabIndex = 42;
            this.pbStatusIcon.TabStop = false;

            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = Color.White;
            this.ClientSize = new Size(482, 278);
            this.Controls.Add(this.pbStatusIcon);
            this.Controls.Add(this.pbLoading);
            this.Controls.Add(this.pbAction);
            this.Controls.Add(this.lblWelcome);
            this.Controls.Add(this.txtFocus);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lblLicense);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.pictureBackground);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = (string)GetLocalizedString(54566);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = (string)GetLocalizedString(54566);
            this.TopMost = true;
            this.Load += new EventHandler(this.FormSplashScreen_Load);
            this.Shown += new EventHandler(this.FormSplashScreen_Shown);
            ((ISupportInitialize)this.pictureBackground).EndInit();
            ((ISupportInitialize)this.pbAction).EndInit();
            ((ISupportInitialize)this.pbLoading).EndInit();
            ((ISupportInitialize)this.pbStatusIcon).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The result is returned as object, so callers cast it to string where a string property
        /// needs it.
        /// </summary>
        internal static object GetLocalizedString(int id)
        {
            return Lookup.StringResources.GetString(id);
        }
    }
}
