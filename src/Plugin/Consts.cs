/*
 * Fixed values shared by the plugin: the license module id read by the host attribute, the Sentry
 * and HTTP log targets, and the release, project and source names tagged onto log events.
 */
namespace Plugin {
    public static class Consts {
        public const int    PluginLicenseModuleId = 21016318;
        public const string SentryDsn             = "https://public-key-placeholder@sentry.example/15";
        public const string ElkUrl                = "https://crm-logs.example";

        public const string ReleaseVersion = "8.4.10";
        public const string ReleaseType    = "dev";
        public const string ProjectName    = "iiko-sailplay";
        public const string SourceName     = "plugin";
        public const string PluginName     = "SailPlayPlugin";
    }
}
