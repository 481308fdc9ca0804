namespace Plugin
{
    /// <summary>
    /// Константы.
    /// </summary>
    public static class Consts
    {
        public const int PluginLicenseModuleId = 21016318;

        public const string SentryDsn = "<SENTRY_DSN>";

        // https://github.com/serilog-contrib/serilog-sinks-http
        public const string ElkUrl = "https://elk.example";

        public const string ReleaseVersion = "0.1.21";
        public const string ReleaseType = "dev";
        public const string ProjectName = "iiko-sdk-v7";
        public const string SourceName = "plugin";

        public const string PluginName = "TestPlugin";
    }
}
