/*
 * The geographic filter of the search set-up: one place word per line. OK stores the lines in the
 * shared WordFilter's ReplacementWords and turns strict matching on while any word is listed.
 */
using System;
using System.Windows.Forms;
using AppResources;
using Configuration;

namespace ContactExpress
{
	public class FormGeo : Form
	{
		TextBox textBoxWords = new TextBox();
		Button buttonOK = new Button();

		public FormGeo()
		{
			WordFilter filter = (WordFilter)LauncherHost.PrimaryForm;
			string[] words = new string[filter.ReplacementWords.Count];
			filter.ReplacementWords.CopyTo(words, 0);
			textBoxWords.Multiline = true;
			textBoxWords.ScrollBars = ScrollBars.Vertical;
			textBoxWords.Dock = DockStyle.Fill;
			textBoxWords.Lines = words;
			buttonOK.Text = (string)LauncherHost.ReadIniEntry("OK");
			buttonOK.Dock = DockStyle.Bottom;
			buttonOK.Click += new EventHandler(buttonOK_Click);
			Controls.Add(textBoxWords);
			Controls.Add(buttonOK);
			ClientSize = new System.Drawing.Size(260, 300);
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			StartPosition = FormStartPosition.CenterScreen;
			Text = (string)LauncherHost.ReadIniEntry("Places, one per line");
		}

		void buttonOK_Click(object sender, EventArgs e)
		{
			WordFilter filter = (WordFilter)LauncherHost.PrimaryForm;
			filter.ReplacementWords.Clear();
			foreach (string line in textBoxWords.Lines)
				if (line.Trim().Length > 0 && !filter.ReplacementWords.Contains(line.Trim().ToLower()))
					filter.ReplacementWords.Add(line.Trim().ToLower());
			filter.IsStrict = filter.ReplacementWords.Count > 0;
			Close();
		}
	}
}
