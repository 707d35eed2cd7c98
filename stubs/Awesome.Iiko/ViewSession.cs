// Stand-in for the view library of the host's windows, which no registry serves. There are no
// windows here, so a session has nothing to open or to close.
namespace Awesome.Iiko.ViewSession
{
    public static class ViewSession
    {
        public static void Initialize()
        {
        }

        public static void Shutdown()
        {
        }
    }
}
