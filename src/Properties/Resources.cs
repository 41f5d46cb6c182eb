/*
 * The program's own resources: each gives a blank placeholder image.
 */
using System.Drawing;

namespace ContactExpress.Properties
{
    internal static class Resources
    {
        internal static Image OfflineStatusIcon()
        {
            return new Bitmap(16, 16);
        }
    }
}
