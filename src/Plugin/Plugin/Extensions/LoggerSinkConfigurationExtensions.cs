/*
 * Adds a WriteTo.IikoSink() extension, so a Serilog configuration can send its events to IikoSink.
 */
using System;
using Plugin.LogEventSinks;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Plugin.Extensions
{
    // https://github.com/serilog/serilog/wiki/Developing-a-sink
    // https://github.com/serilog/serilog/wiki/Platforms#net-framework
    public static class LoggerSinkConfigurationExtensions
    {
        public static LoggerConfiguration IikoSink(
            this LoggerSinkConfiguration loggerConfiguration,
            IFormatProvider formatProvider = null)
        {
            // With Verbose as the minimum level, every event reaches the sink, and the sink maps
            // levels itself.
            return loggerConfiguration.Sink(new IikoSink(formatProvider), LogEventLevel.Verbose);
        }
    }
}
