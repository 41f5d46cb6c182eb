/*
 * End-of-demo dialog: FormMain shows it modally when the demo window closes. It tells that the
 * demo session is over and closes on its button.
 */
using System.Drawing;
using System.Windows.Forms;
using AppResources;

namespace ContactExpress
{
	public class FormFinDemo : Form
	{
		public FormFinDemo()
		{
			Label labelEnd = new Label();
			Button buttonOk = new Button();
			labelEnd.Location = new Point(12, 12);
			labelEnd.Size = new Size(296, 60);
			labelEnd.Text = LauncherHost.AppTitle + ": the demo session is over. Activate the full version to go on without its limits.";
			buttonOk.Location = new Point(233, 80);
			buttonOk.Size = new Size(75, 25);
			buttonOk.Text = "OK";
			buttonOk.DialogResult = DialogResult.OK;
			ClientSize = new Size(320, 117);
			Controls.Add(labelEnd);
			Controls.Add(buttonOk);
			AcceptButton = buttonOk;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterScreen;
			Text = LauncherHost.AppTitle;
		}
	}
}
