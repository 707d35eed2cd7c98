/*
 * Holds the compile-time constants the plugin shares: a license module id, a user PIN, an
 * error-reporting DSN, a log-service URL, and release and naming identifiers.
 */
namespace Plugin.Extension
{
    public static class Consts
    {
        public const int PluginLicenseModuleId = 0;
        public const string IikoUserPin = "YOUR_IIKO_USER_PIN";
        public const string SentryDsn = "https://YOUR_SENTRY_KEY@sentry.braleria.example/49";
        public const string ElkUrl = "https://crm4rest.elk.braleria.example";
        /// <summary>
        /// Const values are copied into each calling assembly when it is compiled, so callers must
        /// be rebuilt after a change.
        /// </summary>
        public const string ReleaseVersion = "0.5.49.7";
        public const string ReleaseType = "official";
        public const string ProjectName = "iiko-ixtano";
        public const string SourceName = "plugin";
        public const string PluginName = "IxtanoPlugin";
    }
}
