/*
 * Activation dialog opened from the demo welcome screen: the licence key typed here is sent to the
 * licence server; an accepted key makes the program licensed, a refusal is shown in the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AppResources;

namespace ContactExpress
{
	/// <summary>
	/// Builds a fixed-size activation dialog entirely in code, with no designer file. The Activate
	/// button, which Enter also triggers, passes the typed key to the licence server and, on
	/// acceptance, sets the host's running flag and closes the form. Escape and the Close button
	/// dismiss it with no check.
	/// </summary>
	public class FormLicence : Form
	{
		internal TextBox textBoxKey = new TextBox();
		internal Label labelAnswer = new Label();
		internal Button buttonActivate = new Button();

		public FormLicence()
		{
			Label labelKey = new Label();
			Button buttonClose = new Button();
			labelKey.Location = new Point(12, 15);
			labelKey.Size = new Size(80, 20);
			labelKey.Text = "Licence key:";
			textBoxKey.Location = new Point(95, 12);
			textBoxKey.Size = new Size(283, 20);
			labelAnswer.Location = new Point(12, 42);
			labelAnswer.Size = new Size(366, 45);
			buttonActivate.Location = new Point(222, 92);
			buttonActivate.Size = new Size(75, 25);
			buttonActivate.Text = "Activate";
			buttonActivate.Click += new EventHandler(buttonActivate_Click);
			buttonClose.Location = new Point(303, 92);
			buttonClose.Size = new Size(75, 25);
			buttonClose.Text = "Close";
			// Setting DialogResult lets this button close a modal dialog without a Click handler
			// of its own.
			buttonClose.DialogResult = DialogResult.Cancel;
			ClientSize = new Size(390, 129);
			Controls.AddRange(new Control[] { labelKey, textBoxKey, labelAnswer, buttonActivate, buttonClose });
			AcceptButton = buttonActivate;
			CancelButton = buttonClose;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterScreen;
			Text = LauncherHost.AppTitle;
		}

		private void buttonActivate_Click(object sender, EventArgs e)
		{
			string answer;
			if (Licensing.LicenceServer.Activate(textBoxKey.Text, out answer))
			{
				// This is set before Close, so the flag is already true when the caller's
				// ShowDialog returns.
				LauncherHost.IsServiceRunning = true;
				Close();
			}
			// After a refusal this text is the user's only feedback, and the form stays open for
			// another try.
			labelAnswer.Text = answer;
		}
	}
}
