using Serilog;

namespace Plugin.State
{
    public static class PluginContext
    {
        /// <summary>
        /// The module's logger, taken from the configured Serilog logger with the module's name on it.
        /// Null until Initialize runs.
        /// </summary>
        public static ILogger Log { get; private set; }

        public static void Initialize()
        {
            Log = Serilog.Log.ForContext("Module", "State");
        }
    }
}
