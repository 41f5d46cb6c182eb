/*
 * The program's own resources that its code asks for by a hidden name: each gives a blank
 * placeholder image.
 */
using System.Drawing;

namespace ContactExpress.Properties
{
    internal static class Resources
    {
        internal static object i14ostk7Nu()
        {
            return new Bitmap(16, 16);
        }
    }
}
