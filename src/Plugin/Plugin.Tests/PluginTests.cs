using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Threading.Tasks;
using Plugin.Extensions;
using Serilog;
using Xunit;

namespace Plugin.Tests
{
    /// <summary>
    /// Тесты плагина.
    /// </summary>
    public class PluginTests : IDisposable
    {
        /// <summary>
        /// Properties is the tail of a JSON object, ending in its closing brace. The ELK assertions
        /// expect it right after PluginName, and the Sentry filter expects it as the whole tags
        /// object.
        /// </summary>
        private const string Properties = "\"ProjectName\":\"iiko-sdk-v7\",\"SourceName\":\"plugin\",\"ReleaseVersion\":\"0.1.21\",\"ReleaseType\":\"dev\"}";
        private readonly StringWriter output = new StringWriter();
        private readonly List<string> posts = new List<string>();
        private readonly HttpListener listener = new HttpListener { Prefixes = { "http://127.0.0.1:5080/" } };

        public PluginTests()
        {
            Console.SetOut(output);
            Environment.SetEnvironmentVariable("ELK_URL", "http://127.0.0.1:5080/");
            Environment.SetEnvironmentVariable("SENTRY_DSN", "http://key@127.0.0.1:5080/1");
            listener.Start();
            // The loop handles one request at a time on a pool thread, so posts is written under a
            // lock.
            Task.Run(() =>
            {
                while (true)
                {
                    var context = listener.GetContext();
                    var body = context.Request.InputStream;
                    // Bodies sent with gzip encoding are decompressed before being read, so the
                    // assertions see plain JSON.
                    if (context.Request.Headers["Content-Encoding"] == "gzip") body = new GZipStream(body, CompressionMode.Decompress);
                    lock (posts) posts.Add(new StreamReader(body).ReadToEnd());
                    context.Response.Close();
                }
            });
        }

        /// <summary>
        /// Closing the listener makes the pending GetContext throw, which ends the background loop.
        /// </summary>
        public void Dispose() => listener.Close();

        [Fact]
        public void Load_log_and_unload()
        {
            using (new EntryPoint())
            {
                Log.Warning("warning");
                Log.Error(new InvalidOperationException("boom"), "error");
            }
            // The "stopped" lines appear only because the using block disposes EntryPoint. The
            // exception text follows its message on its own line, and the final empty string
            // requires a trailing newline.
            Assert.Equal(string.Join(Environment.NewLine, "INFO TestPlugin 0.1.21 started", "WARN warning", "ERROR error",
                "System.InvalidOperationException: boom", "INFO TestPlugin stopped", "INFO Plugin stopped.", ""), output.ToString());
            var elk = string.Join(",", posts);
            Assert.Contains("\"Version\":\"0.1.21\",\"PluginName\":\"TestPlugin\"," + Properties, elk);
            Assert.Contains("stopped\",\"Properties\":{\"PluginName\":\"TestPlugin\"," + Properties, elk);
            // Only Sentry payloads carry release, environment and tags. events[0] and events[1]
            // depend on the warning being posted before the error.
            var events = posts.FindAll(p => p.Contains("\"release\":\"0.1.21\"") && p.Contains("\"environment\":\"dev\"") && p.Contains("\"tags\":{" + Properties));
            Assert.Contains("\"logentry\":{\"message\":\"warning\"}", events[0]);
            Assert.Contains("\"type\":\"System.InvalidOperationException\",\"value\":\"boom\"", events[1]);
        }

        [Fact]
        public void Load_without_sentry_dsn_logs_the_error()
        {
            Environment.SetEnvironmentVariable("SENTRY_DSN", null);
            new EntryPoint();
            // With no DSN the constructor does not throw. The failure shows up as the first
            // console line, followed by the exception text.
            Assert.StartsWith("ERROR Invalid URI", output.ToString());
            Assert.Contains(Environment.NewLine + "System.UriFormatException: Invalid URI", output.ToString());
        }

        [Fact]
        public void IikoSink_routes_by_level_and_renders_with_format_provider()
        {
            using (var logger = new LoggerConfiguration().MinimumLevel.Verbose()
                .WriteTo.IikoSink(new CultureInfo("de-DE")).CreateLogger())
            {
                logger.Error(new InvalidOperationException("boom"), "failed {Value}", 1.5);
                logger.Error("failed");
                logger.Information("info");
                logger.Warning("warning");
                logger.Fatal("fatal");
            }
            // de-DE renders 1.5 as "1,5". Fatal comes out through WARN, and an event without an
            // exception gets a single line.
            Assert.Equal(string.Join(Environment.NewLine,
                "ERROR failed 1,5", "System.InvalidOperationException: boom",
                "ERROR failed", "INFO info", "WARN warning", "WARN fatal", ""), output.ToString());
        }
    }
}
