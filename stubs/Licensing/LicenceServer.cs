/*
 * Stand-in for the licence server that the activation dialog asks. That server cannot be had, so
 * every activation is refused and the answer says why; the program stays in demo mode.
 */
namespace Licensing
{
    public static class LicenceServer
    {
        public static bool Activate(string key, out string answer)
        {
            answer = "Activation refused for key \"" + key.Trim() + "\": no licence server can be reached, the program stays in demo mode.";
            return false;
        }
    }
}
