/*
 * Holds the splash screen's public label, panels and picture box, and exposes the private logo
 * panel through a read-only property.
 */
using System.Windows.Forms;

namespace ContactExpress
{
	public partial class FormSplashScreen : Form
	{
		public System.Windows.Forms.Label labelCopyright;
		public System.Windows.Forms.Panel panelMiseAJour;
		public System.Windows.Forms.PictureBox pictureBoxDave;
		public System.Windows.Forms.Panel panelCopyright;
		private Panel logoPanel;

		#region Class Member Declarations

		public Panel panelLogo => this.logoPanel;

		#endregion
	}
}
