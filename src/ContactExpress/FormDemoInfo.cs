/*
 * Gathers a phone number, a company and, for some editions, an email from a trial user. It checks
 * that they are filled in, posts them to a server chosen by the configured server URL, and writes
 * a marker file so later launches skip this window. The constructor fixes the marker path and
 * starts with email required. Load may close at once, picks the lead kind from the app title and
 * can hide the email row. The OK handler then validates, uploads and writes the marker.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using AppResources;
using Lookup;

namespace ContactExpress
{
	public partial class FormDemoInfo : Form
	{
		private string leadKind;

		private string infoFilePath;

		private bool emailRequired;

		private IContainer components;

		private Label label1;

		private Button btnOk;

		private PictureBox pictureBox3;

		private TextBox txtPhone;

		private Label lblJobTitle;

		private Label label2;

		private TextBox txtCompany;

		private TextBox txtEmail;

		private Label lblMessage;

		private Label lblname;

		private PictureBox pictureBox1;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public FormDemoInfo()
		{
			this.leadKind = string.Empty;
			// The marker path is the startup folder plus a resource string. Load checks whether it
			// exists and the OK handler creates it.
			this.infoFilePath = Application.StartupPath + GetString(30634);
			this.emailRequired = true;
			Startup.StartupHelper.PrepareForm(this);
			this.InitializeComponent();
			this.Text = LauncherHost.AppTitle;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string GetString(int id)
		{
			return (string)StringResources.GetString(id);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnOk_Click(object sender, EventArgs e)
		{
			bool valid = true;
			// Company must be non-blank and must contain a resource substring. The substring check
			// runs on the untrimmed text.
			if (this.txtCompany.Text.Trim() == "" || !this.txtCompany.Text.Contains(GetString(14566)))
			{
				this.txtCompany.BackColor = Color.Red;
				valid = false;
			}
			if (this.txtPhone.Text.Trim() == "")
			{
				this.txtPhone.BackColor = Color.Red;
				valid = false;
			}
			// Email is checked only if Load left emailRequired true.
			if (this.emailRequired && this.txtEmail.Text.Trim() == "")
			{
				this.txtEmail.BackColor = Color.Red;
				valid = false;
			}
			if (!valid)
			{
				// Five 100 ms sleeps with DoEvents between them let the red fields repaint for
				// about half a second. The colours are then reset and nothing is sent.
				for (int i = 0; i < 5; i++)
				{
					Thread.Sleep(100);
					Application.DoEvents();
				}
				this.txtCompany.BackColor = Color.White;
				this.txtPhone.BackColor = Color.White;
				this.txtEmail.BackColor = Color.White;
				return;
			}

			// The server URL can override the lead kind chosen in Load. If neither string matches,
			// Load's value stays.
			if (LauncherHost.ServerUrl == GetString(23342))
			{
				this.leadKind = GetString(30666);
			}
			if (LauncherHost.ServerUrl == GetString(30700))
			{
				this.leadKind = GetString(30716);
			}

			string postData = GetString(30750) + this.txtPhone.Text.Trim()
				+ GetString(30768) + this.txtCompany.Text.Trim()
				+ GetString(30786) + this.txtEmail.Text.Trim()
				+ GetString(30812) + this.leadKind;

			using (WebClient webClient = new WebClient())
			{
				webClient.Headers[HttpRequestHeader.ContentType] = GetString(30828);
				// Upload errors are swallowed, so the marker is still written and the form still
				// closes.
				try
				{
					if (this.leadKind.Contains(GetString(30898)))
					{
						if (LauncherHost.ServerUrl == GetString(30926))
						{
							webClient.UploadString(GetString(30942), postData);
						}
						else
						{
							webClient.UploadString(GetString(31062), postData);
						}
					}
					if (this.leadKind == GetString(31168))
					{
						webClient.UploadString(GetString(31062), postData);
					}
				}
				catch
				{
				}
			}

			// Only the file's existence is tested later; the user name written into it is not read
			// here.
			File.WriteAllText(this.infoFilePath, LauncherHost.UserName);
			this.Close();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void FormDemoInfo_Load(object sender, EventArgs e)
		{
			this.Text = GetString(8502);
			this.lblname.Text = (string)LauncherHost.ReadIniEntry(GetString(31202));
			this.label1.Text = (string)LauncherHost.ReadIniEntry(GetString(31214));
			this.label2.Text = (string)LauncherHost.ReadIniEntry(GetString(31226));
			this.btnOk.Text = (string)LauncherHost.ReadIniEntry(GetString(31238));
			this.lblMessage.Text = (string)LauncherHost.ReadIniEntry(GetString(31250));

			// Close is requested, but the rest of Load still runs because there is no return.
			if (File.Exists(this.infoFilePath) && !LauncherHost.BkA4tqungD)
			{
				this.Close();
			}

			if (LauncherHost.AppTitle.ToUpper().Contains(GetString(15100)))
			{
				this.pictureBox1.Visible = true;
				this.pictureBox3.Visible = false;
				this.leadKind = GetString(31168);
				this.emailRequired = false;
			}
			else
			{
				this.pictureBox1.Visible = false;
				this.pictureBox3.Visible = true;
				this.leadKind = GetString(30898);
			}

			if (LauncherHost.ServerUrl != GetString(30926))
			{
				this.emailRequired = false;
			}

			if (!this.emailRequired)
			{
				this.lblJobTitle.Visible = false;
				this.txtEmail.Visible = false;
				// The height uses the message's original position (255 + 37 = 292) before the
				// message moves to 223 and the button moves up to 176, the email row.
				this.Height = this.lblMessage.Top + this.lblMessage.Height;
				this.lblMessage.Top = this.btnOk.Top + 10;
				this.btnOk.Top = this.txtEmail.Top;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void lblMessage_Click(object sender, EventArgs e)
		{
			// Clicking the message closes the form only when BkA4tqungD is set.
			if (LauncherHost.BkA4tqungD)
			{
				this.Close();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The label texts and the title set here are replaced later, first by the constructor and
		/// then by Load.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FormDemoInfo));
			this.label1 = new Label();
			this.btnOk = new Button();
			this.pictureBox3 = new PictureBox();
			this.txtPhone = new TextBox();
			this.lblJobTitle = new Label();
			this.label2 = new Label();
			this.txtCompany = new TextBox();
			this.txtEmail = new TextBox();
			this.lblMessage = new Label();
			this.lblname = new Label();
			this.pictureBox1 = new PictureBox();
			((ISupportInitialize)this.pictureBox3).BeginInit();
			((ISupportInitialize)this.pictureBox1).BeginInit();
			this.SuspendLayout();
			// label1
			this.label1.AutoSize = true;
			this.label1.Font = new Font(GetString(50), 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
			this.label1.ForeColor = Color.FromArgb(64, 64, 64);
			this.label1.Location = new Point(22, 103);
			this.label1.Name = GetString(31262);
			this.label1.Size = new Size(65, 16);
			this.label1.TabIndex = 145;
			this.label1.Text = GetString(31288);
			// btnOk
			this.btnOk.BackColor = Color.FromArgb(37, 39, 43);
			this.btnOk.Cursor = Cursors.Hand;
			this.btnOk.FlatAppearance.BorderColor = Color.DimGray;
			this.btnOk.FlatAppearance.MouseDownBackColor = Color.FromArgb(253, 67, 38);
			this.btnOk.FlatAppearance.MouseOverBackColor = Color.FromArgb(253, 67, 38);
			this.btnOk.FlatStyle = FlatStyle.Flat;
			this.btnOk.Font = new Font(GetString(50), 9.75f);
			this.btnOk.ForeColor = Color.White;
			this.btnOk.Location = new Point(193, 213);
			this.btnOk.Name = GetString(31306);
			this.btnOk.Size = new Size(98, 27);
			this.btnOk.TabIndex = 3;
			this.btnOk.Text = GetString(31338);
			this.btnOk.UseVisualStyleBackColor = false;
			this.btnOk.Click += new EventHandler(this.btnOk_Click);
			// pictureBox3
			this.pictureBox3.BackColor = Color.Transparent;
			this.pictureBox3.Image = (Image)resources.GetObject(GetString(31358));
			this.pictureBox3.Location = new Point(27, 12);
			this.pictureBox3.Name = GetString(31398);
			this.pictureBox3.Size = new Size(237, 40);
			this.pictureBox3.SizeMode = PictureBoxSizeMode.AutoSize;
			this.pictureBox3.TabIndex = 146;
			this.pictureBox3.TabStop = false;
			// txtPhone
			this.txtPhone.BackColor = Color.White;
			this.txtPhone.Location = new Point(115, 102);
			this.txtPhone.MaxLength = 100;
			this.txtPhone.Name = GetString(31426);
			this.txtPhone.Size = new Size(176, 20);
			this.txtPhone.TabIndex = 0;
			// lblJobTitle
			this.lblJobTitle.AutoSize = true;
			this.lblJobTitle.Font = new Font(GetString(50), 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
			this.lblJobTitle.ForeColor = Color.FromArgb(64, 64, 64);
			this.lblJobTitle.Location = new Point(22, 177);
			this.lblJobTitle.Name = GetString(31456);
			this.lblJobTitle.Size = new Size(87, 16);
			this.lblJobTitle.TabIndex = 148;
			this.lblJobTitle.Text = GetString(31488);
			// label2
			this.label2.AutoSize = true;
			this.label2.Font = new Font(GetString(50), 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
			this.label2.ForeColor = Color.FromArgb(64, 64, 64);
			this.label2.Location = new Point(22, 140);
			this.label2.Name = GetString(31512);
			this.label2.Size = new Size(51, 16);
			this.label2.TabIndex = 149;
			this.label2.Text = GetString(31536);
			// txtCompany
			this.txtCompany.Location = new Point(115, 139);
			this.txtCompany.MaxLength = 100;
			this.txtCompany.Name = GetString(31552);
			this.txtCompany.Size = new Size(176, 20);
			this.txtCompany.TabIndex = 1;
			// txtEmail
			this.txtEmail.Location = new Point(115, 176);
			this.txtEmail.MaxLength = 100;
			this.txtEmail.Name = GetString(31580);
			this.txtEmail.Size = new Size(176, 20);
			this.txtEmail.TabIndex = 2;
			// lblMessage
			this.lblMessage.Font = new Font(GetString(50), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.lblMessage.Location = new Point(7, 255);
			this.lblMessage.Name = GetString(31616);
			this.lblMessage.Size = new Size(310, 37);
			this.lblMessage.TabIndex = 152;
			this.lblMessage.Text = GetString(31638);
			this.lblMessage.Click += new EventHandler(this.lblMessage_Click);
			// lblname
			this.lblname.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lblname.BackColor = Color.FromArgb(37, 39, 43);
			this.lblname.Font = new Font(GetString(50), 12f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.lblname.ForeColor = Color.White;
			this.lblname.ImageAlign = ContentAlignment.MiddleLeft;
			this.lblname.Location = new Point(1, 61);
			this.lblname.Name = GetString(31886);
			this.lblname.Size = new Size(320, 23);
			this.lblname.TabIndex = 143;
			this.lblname.Text = GetString(31920);
			this.lblname.TextAlign = ContentAlignment.MiddleCenter;
			// pictureBox1
			this.pictureBox1.BackColor = Color.Transparent;
			this.pictureBox1.Image = (Image)resources.GetObject(GetString(31964));
			this.pictureBox1.Location = new Point(6, 16);
			this.pictureBox1.Name = GetString(32004);
			this.pictureBox1.Size = new Size(304, 32);
			this.pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
			this.pictureBox1.TabIndex = 153;
			this.pictureBox1.TabStop = false;
			// FormDemoInfo
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.White;
			this.ClientSize = new Size(320, 294);
			this.ControlBox = false;
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.txtEmail);
			this.Controls.Add(this.txtCompany);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.lblJobTitle);
			this.Controls.Add(this.txtPhone);
			this.Controls.Add(this.pictureBox3);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.lblname);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.Icon = (Icon)resources.GetObject(GetString(4880));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = GetString(32032);
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = GetString(32060);
			this.TopMost = true;
			this.Load += new EventHandler(this.FormDemoInfo_Load);
			((ISupportInitialize)this.pictureBox3).EndInit();
			((ISupportInitialize)this.pictureBox1).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
