/*
 * Shows three clickable flag images whose Tag strings name a language. A click stores that Tag in
 * LauncherHost.CurrentPage, and SelectionLanguage then loads the matching language ini, takes the
 * clicked flag's image as LanguageFlag, writes the choice and the checkbox state to the Languages
 * section of options.ini, and closes the form. The closing handler refuses to close while
 * CurrentPage is still empty, so the form stays open until a choice has been stored.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Org.Mentalis.Files;
using AppResources;

namespace ContactExpress
{
	public class FormLanguage : Form
	{
		bool doNotAskChecked;
		IContainer components = null;
		PictureBox picGerman;
		PictureBox picFlag;
		PictureBox picOther;
		CheckBox checkBox_DoNotAsk;
		
		public FormLanguage(bool DoNotAskChecked)
		{
			InitializeComponent();
			doNotAskChecked = DoNotAskChecked;
			
			checkBox_DoNotAsk.Checked = DoNotAskChecked;
		}
		
		void FormLanguage_Load(object sender, EventArgs e) {
			
			Text = (string)(LauncherHost.ReadIniEntry("Choose Language"));
			checkBox_DoNotAsk.Text = (string)(LauncherHost.ReadIniEntry("New accounts will have the same options as my last account"));
		}
		
		void Flag_Click(object sender, EventArgs e) {
			
			// Only the three flag pictures are wired to this handler, so the sender cast holds,
			// and their Tag is always English, German or Other.
			LauncherHost.CurrentPage = ((PictureBox)( sender)).Tag.ToString();
			
			SelectionLanguage();
		}
		
		public void SelectionLanguage() {
			
			IniReader optionsIni;
			
			// A value matching none of the three leaves SettingsReader as it was.
			if(LauncherHost.CurrentPage == "English")
				LauncherHost.SettingsReader = new IniReader(Application.StartupPath + @"\language_default.ini");
			else if(LauncherHost.CurrentPage == "German")
				LauncherHost.SettingsReader = new IniReader(Application.StartupPath + @"\language_german.ini");
			else if(LauncherHost.CurrentPage == "Other")
				LauncherHost.SettingsReader = new IniReader(Application.StartupPath + @"\language_other.ini");
			
			foreach (Control control in this.Controls)
			{
				if(control.Tag != null) {
					
					// Of the shown controls only the flags carry a Tag, so the cast below meets a
					// PictureBox.
					if(control.Tag.ToString() == LauncherHost.CurrentPage) {
						
						LauncherHost.LanguageFlag = ((PictureBox)control).Image;
					}
				}
				
			}
			
			
				optionsIni = new IniReader(Application.StartupPath + @"\Portable_Data\options.ini");
			
			
			optionsIni.Section = "Languages";
			optionsIni.Write("Selected", LauncherHost.CurrentPage);
			
			if(checkBox_DoNotAsk.Checked) {
				
				optionsIni.Section = "Languages";
				optionsIni.Write("DoNotAskLanguage", "Yes");
			}
			else {
				
				optionsIni.Section = "Languages";
				optionsIni.Write("DoNotAskLanguage", "No");
			}
			
			Close();
		}
		
		void FormLanguage_FormClosing(object sender, FormClosingEventArgs e) {
			
			LauncherHost.Footer = LauncherHost.GetStatusText();
			
			// Cancels while CurrentPage equals string.Empty; the footer above is still refreshed
			// on every attempt, even a cancelled one.
			if(!(LauncherHost.CurrentPage != string.Empty)) {
				
				e.Cancel = true;
				return;
			}
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if(components != null) {
					
					components.Dispose();
				}
			}
			
			base.Dispose(disposing);
		}
		
		void InitializeComponent(){
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FormLanguage));
			this.picGerman = new PictureBox();
			this.picFlag = new PictureBox();
			this.picOther = new PictureBox();
			this.checkBox_DoNotAsk = new CheckBox();
			((ISupportInitialize)(this.picGerman)).BeginInit();
			((ISupportInitialize)(this.picFlag)).BeginInit();
			((ISupportInitialize)(this.picOther)).BeginInit();
			this.SuspendLayout();
			// 
			// picGerman
			// 
			this.picGerman.Cursor = Cursors.Hand;
			this.picGerman.Image = (Image)resources.GetObject("picGerman.Image");
			this.picGerman.Location = new System.Drawing.Point(62, 7);
			this.picGerman.Name = "picGerman";
			this.picGerman.Size = new System.Drawing.Size(48, 48);
			this.picGerman.SizeMode = PictureBoxSizeMode.AutoSize;
			this.picGerman.TabIndex = 3;
			this.picGerman.TabStop = false;
			this.picGerman.Tag = "German";
			this.picGerman.Click += new EventHandler(Flag_Click);
			//
			// picFlag
			// 
			this.picFlag.Cursor = Cursors.Hand;
			this.picFlag.Image = (Image)resources.GetObject("picFlag.Image");
			this.picFlag.Location = new System.Drawing.Point(8, 7);
			this.picFlag.Name = "picFlag";
			this.picFlag.Size = new System.Drawing.Size(48, 48);
			this.picFlag.SizeMode = PictureBoxSizeMode.AutoSize;
			this.picFlag.TabIndex = 5;
			this.picFlag.TabStop = false;
			this.picFlag.Tag = "English";
			this.picFlag.Click += new EventHandler(Flag_Click);
			// 
			// picOther
			// 
			this.picOther.Cursor = Cursors.Hand;
			this.picOther.Image = (Image)resources.GetObject("picOther.Image");
			this.picOther.Location = new System.Drawing.Point(116, 7);
			this.picOther.Name = "picOther";
			this.picOther.Size = new System.Drawing.Size(48, 48);
			this.picOther.SizeMode = PictureBoxSizeMode.AutoSize;
			this.picOther.TabIndex = 13;
			this.picOther.TabStop = false;
			this.picOther.Tag = "Other";
			this.picOther.Click += new EventHandler(Flag_Click);
			// 
			// checkBox_DoNotAsk
			// 
			this.checkBox_DoNotAsk.AutoSize = true;
			this.checkBox_DoNotAsk.Location = new System.Drawing.Point(12, 59);
			this.checkBox_DoNotAsk.Name = "checkBox_DoNotAsk";
			this.checkBox_DoNotAsk.Size = new System.Drawing.Size(145, 17);
			this.checkBox_DoNotAsk.TabIndex = 15;
			this.checkBox_DoNotAsk.Text = @"New accounts will have the same options as my last account";
			this.checkBox_DoNotAsk.UseVisualStyleBackColor = true;
			// 
			// FormPortableLanguage
			// 
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.FromArgb(243, 243, 243);
			this.ClientSize = new System.Drawing.Size(173, 85);
			this.ControlBox = false;
			this.Controls.Add((Control)( this.picFlag));
			this.Controls.Add((Control)( this.picGerman));
			this.Controls.Add((Control)( this.checkBox_DoNotAsk));
			this.Controls.Add((Control)( this.picOther));
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormPortableLanguage";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Choose Language";
			this.TopMost = true;
			this.FormClosing += new FormClosingEventHandler(FormLanguage_FormClosing);
			this.Load += new EventHandler(FormLanguage_Load);
			((ISupportInitialize)(this.picGerman)).EndInit();
			((ISupportInitialize)(this.picFlag)).EndInit();
			((ISupportInitialize)(this.picOther)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
			
		}
	}
}
