/*
 * Stand-in for the program's hidden string table, which decodes numbered strings at run time; this
 * build has no such table, so GetString returns the number it is given, as text.
 */
namespace Lookup
{
    internal static class StringResources
    {
        internal static object GetString(int id)
        {
            return id.ToString();
        }
    }
}
