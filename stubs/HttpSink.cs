// Stand-in for Serilog.Sinks.Http: POSTs batches of log events as JSON.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting.Json;

namespace Serilog
{
    public static class HttpSinkExtensions
    {
        /// <summary>
        /// queueLimitBytes is ignored here, whereas Serilog.Sinks.Http uses it to cap how much its
        /// queue buffers.
        /// </summary>
        public static LoggerConfiguration Http(this LoggerSinkConfiguration sinkConfiguration, string requestUri, long? queueLimitBytes)
        {
            return sinkConfiguration.Sink(new HttpSink { RequestUri = requestUri }, new BatchingOptions());
        }
    }

    internal sealed class HttpSink : IBatchedLogEventSink
    {
        public string RequestUri;

        public Task EmitBatchAsync(IReadOnlyCollection<LogEvent> batch)
        {
            var json = new StringWriter();
            var formatter = new JsonFormatter(",", true);
            foreach (var logEvent in batch)
            {
                formatter.Format(logEvent, json);
            }
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                client.UploadString(RequestUri, "[" + json.ToString().TrimEnd(',') + "]");
            }
            return Task.CompletedTask;
        }

        public Task OnEmptyBatchAsync() => Task.CompletedTask;
    }
}
