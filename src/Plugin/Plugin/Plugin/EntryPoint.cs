/*
 * The host creates this class to start the plugin. Construction sets up Serilog with HTTP, Sentry
 * and IikoSink outputs, initializes TestPlugin's context and runs TestPlugin.Plugin. Dispose stops
 * the plugin, disposes the collected subscriptions last-in first-out and flushes the logger.
 * Failures are logged, not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin.Extensions;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Sentry;
using Serilog;
using Serilog.Events;

namespace Plugin
{
    /// <summary>
    /// Класс плагина.
    /// </summary>
    [PluginLicenseModuleId(Consts.PluginLicenseModuleId)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// Handed to TestPlugin.Plugin.Run; being a stack, it is emptied in reverse push order.
        /// </summary>
        private readonly Stack<IDisposable> subscriptions;

        /// <summary>
        /// Метод, вызываемый RMS для инициализации плагина.
        /// </summary>
        public EntryPoint()
        {
            subscriptions = new Stack<IDisposable>();
            // A failure here is logged and swallowed, so construction still completes, but any
            // steps after the failing one are skipped.
            try
            {
                InitializeComponents();
                TestPlugin.Plugin.Run(subscriptions, Consts.ReleaseVersion);
            }
            catch (Exception e)
            {
                // Logs through the host directly, because Serilog may not have been set up if
                // InitializeLogger threw.
                PluginContext.Log.Error(e.Message, e);
            }
        }

        private void InitializeComponents()
        {
            InitializeLogger();
            TestPlugin.PluginContext.Initialize();
        }

        private static void InitializeLogger()
        {
            // Replaces Serilog's static logger, so later static Log calls reach all three sinks
            // with the four properties attached.
            Log.Logger = new LoggerConfiguration()
                .Enrich.WithProperty("ProjectName", Consts.ProjectName)
                .Enrich.WithProperty("SourceName", Consts.SourceName)
                .Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
                .Enrich.WithProperty("ReleaseType", Consts.ReleaseType)
                .WriteTo.Http(Consts.ElkUrl, queueLimitBytes: null)
                .WriteTo.Sentry(o =>
                {
                    o.Dsn = Consts.SentryDsn;
                    o.SendDefaultPii = true;
                    o.StackTraceMode = StackTraceMode.Enhanced;
                    o.Environment = Consts.ReleaseType;
                    o.Release = Consts.ReleaseVersion;
                    // Warning and above become both Sentry breadcrumbs and Sentry events.
                    o.MinimumBreadcrumbLevel = LogEventLevel.Warning;
                    o.MinimumEventLevel = LogEventLevel.Warning;
                    o.DefaultTags.Add("ProjectName", Consts.ProjectName);
                    o.DefaultTags.Add("SourceName", Consts.SourceName);
                    o.DefaultTags.Add("ReleaseVersion", Consts.ReleaseVersion);
                    o.DefaultTags.Add("ReleaseType", Consts.ReleaseType);
                })
                .WriteTo.IikoSink()
                .CreateLogger();
        }

        /// <summary>
        /// Метод, вызываемый RMS для выгрузки плагина.
        /// </summary>
        public void Dispose()
        {
            try
            {
                TestPlugin.Plugin.Stop();
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            // Each Dispose has its own try block, so one throwing subscription does not stop the
            // rest from being released.
            while (subscriptions.Any())
            {
                try
                {
                    subscriptions.Pop().Dispose();
                }
                catch (Exception e)
                {
                    PluginContext.Log.Error(e.Message, e);
                }
            }

            // Flushes the buffered sinks before unload; the last message then goes straight to the
            // host log.
            Log.CloseAndFlush();

            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
