using System;
using System.Collections.Generic;

namespace Plugin.Ixtano
{
    public static class Main
    {
        public static void Run(Stack<IDisposable> subscriptions)
        {
            PluginContext.Log.Information("Ixtano module started.");
        }

        // The logger is not there when the start failed before Initialize.
        public static void Stop()
        {
            PluginContext.Log?.Information("Ixtano module stopped.");
        }
    }
}
