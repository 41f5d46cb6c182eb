/*
 * The browser window's automatic run: an area laid over the browser (screen coordinates) that the
 * run clicks through, point after point, one click per loaded page. The host sets ReleaseRequested
 * when a page has loaded; ClickRequested holds while the run goes on and turns false at its end.
 * Moving and clicking the system mouse is a device: ClickAt below stands in for it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MouseAutomation
{
    public class MouseAutomationForm : Form
    {
        // Distance between two clicks of the run, in pixels.
        private const int Step = 40;
        private Point nextClick;

        public bool ClickRequested { get; set; }
        public bool ReleaseRequested { get; set; }

        public MouseAutomationForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
        }

        public void ApplyFormLayout(int width, int height, int left, int top, int mode)
        {
            Bounds = new Rectangle(left, top, width, height);
        }

        public void RequestStart()
        {
            nextClick = new Point(Step / 2, Step / 2);
            ReleaseRequested = true;
            ClickRequested = true;
        }

        // One step of the run: once the last click's page has loaded, clicks the next point of the area.
        public void RunClickLoop()
        {
            if (!ClickRequested || !ReleaseRequested)
                return;
            if (nextClick.Y >= Height)
            {
                ClickRequested = false;
                return;
            }
            ReleaseRequested = false;
            ClickAt(new Point(Left + nextClick.X, Top + nextClick.Y));
            nextClick.X += Step;
            if (nextClick.X >= Width)
                nextClick = new Point(Step / 2, nextClick.Y + Step);
        }

        // Stand-in for the device: moves the pointer there; the system click itself is not sent.
        private void ClickAt(Point screenPoint)
        {
            Cursor.Position = screenPoint;
        }
    }
}
