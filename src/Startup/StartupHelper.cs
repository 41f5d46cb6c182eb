/*
 * The obfuscator's start-up hooks: the program calls them once per class and once per instance,
 * and nothing that they did can be seen, so both are empty.
 */
namespace Startup
{
    internal static class StartupHelper
    {
        internal static void Initialize()
        {
        }

        internal static void PrepareForm(object instance)
        {
        }
    }
}
