/*
 * Asks whether a keyword goes into the search set-up. AnalyseAjout tells the caller the answer;
 * AnalyseBilan is the keyword's rating (2 good, 1 fair, 0 poor), which nothing here can measure,
 * so it stays 0 unless the caller sets it.
 */
using System;
using System.Windows.Forms;
using AppResources;

namespace ContactExpress
{
	public class FormAnalyseGauge : Form
	{
		public bool AnalyseAjout { get; set; }
		public int AnalyseBilan { get; set; }

		public FormAnalyseGauge(string word)
		{
			Label labelWord = new Label();
			Button buttonAdd = new Button();
			Button buttonCancel = new Button();
			labelWord.Text = word;
			labelWord.Dock = DockStyle.Top;
			labelWord.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			buttonAdd.Text = (string)LauncherHost.ReadIniEntry("Add");
			buttonAdd.Dock = DockStyle.Left;
			buttonAdd.Click += delegate { AnalyseAjout = true; Close(); };
			buttonCancel.Text = (string)LauncherHost.ReadIniEntry("Cancel");
			buttonCancel.Dock = DockStyle.Right;
			buttonCancel.Click += delegate { Close(); };
			Controls.Add(buttonAdd);
			Controls.Add(buttonCancel);
			Controls.Add(labelWord);
			ClientSize = new System.Drawing.Size(220, 60);
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			StartPosition = FormStartPosition.CenterScreen;
			Text = word;
		}
	}
}
