/*
 * Writes a start line carrying the version, where :l prints the string without quotes, and a stop
 * line, both through PluginContext.Log.
 */
using System;
using System.Collections.Generic;

namespace TestPlugin
{
    /// <summary>
    /// Тестовый плагин.
    /// </summary>
    public static class Plugin
    {
        public static void Run(Stack<IDisposable> subscriptions, string version)
        {
            PluginContext.Log.Information("TestPlugin {Version:l} started", version);
        }

        public static void Stop()
        {
            PluginContext.Log.Information("TestPlugin stopped");
        }
    }
}
