/*
 * Holds the logger the test plugin writes through; Log stays null until Initialize tags it with
 * PluginName.
 */
using Serilog;

namespace TestPlugin
{
    /// <summary>
    /// Контекст TestPlugin.
    /// </summary>
    public static class PluginContext
    {
        public static ILogger Log { get; private set; }

        public static void Initialize()
        {
            Log = Serilog.Log.ForContext("PluginName", global::Plugin.Consts.PluginName);
        }
    }
}
