/*
 * Holds the plugin's fixed settings: the license module id, the release and project identity used
 * for log properties and Sentry tags, and the Sentry and ELK endpoints.
 */
using System;

namespace Plugin
{
    /// <summary>
    /// Константы.
    /// </summary>
    public static class Consts
    {
        public const int PluginLicenseModuleId = 21016318;

        /// <summary>
        /// Read from the environment on each access, with the built-in value used when the variable
        /// is unset.
        /// </summary>
        public static string SentryDsn => Environment.GetEnvironmentVariable("SENTRY_DSN") ?? "<SENTRY_DSN>";

        // https://github.com/serilog-contrib/serilog-sinks-http
        public static string ElkUrl => Environment.GetEnvironmentVariable("ELK_URL") ?? "https://elk.example";

        public const string ReleaseVersion = "0.1.21";
        public const string ReleaseType = "dev";
        public const string ProjectName = "iiko-sdk-v7";
        public const string SourceName = "plugin";

        public const string PluginName = "TestPlugin";
    }
}
