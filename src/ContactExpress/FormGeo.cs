/*
 * The geographic filter of the search set-up: one place word per line. OK stores the lines in the
 * shared WordFilter's Places and turns strict matching on while any word is listed.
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
			string[] words = new string[filter.Places.Count];
			filter.Places.CopyTo(words, 0);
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
			filter.Places.Clear();
			foreach (string line in textBoxWords.Lines)
				if (line.Trim().Length > 0 && !filter.Places.Contains(line.Trim().ToLower()))
					filter.Places.Add(line.Trim().ToLower());
			filter.IsStrict = filter.Places.Count > 0;
			Close();
		}
	}
}
