/*
 * Runs the built client app in a separate process and checks what it prints and what telemetry it
 * sends. The first test serves a free loopback port with an HttpListener. It expects the app to
 * print the site's URI, exit with code 0 within 30 seconds, and post one gzip-compressed batch
 * naming the launch event. The second test points the app at a TCP listener that never answers,
 * and checks that the app still exits cleanly.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

namespace Facebook.Client.Tests
{
    public class AppTests
    {
        // Starts the app in its own process, as `dotnet run` does, with the telemetry endpoint set
        // to a port on this machine, and returns what it printed once it has exited by itself.
        private static string RunApp(int port)
        {
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Facebook.Client.dll")) { RedirectStandardOutput = true };
            start.Environment["APPLICATIONINSIGHTS_CONNECTION_STRING"] = $"InstrumentationKey=local;IngestionEndpoint=http://127.0.0.1:{port}/";
            using Process app = Process.Start(start);
            // Reading starts before the wait, so the child can't stall on a full output pipe while
            // this waits for it to exit.
            Task<string> output = app.StandardOutput.ReadToEndAsync();
            Assert.True(app.WaitForExit(30000));
            Assert.Equal(0, app.ExitCode);
            return output.Result;
        }

        private static TcpListener Listen()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            return listener;
        }

        [Fact]
        public async Task LaunchOpensTheSiteReportsTheLaunchAndExits()
        {
            // Binding to port 0 lets the system pick a free port; stopping the listener frees that
            // number for the HttpListener below.
            TcpListener free = Listen();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            using var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Task<string> received = Task.Run(() =>
            {
                HttpListenerContext context = listener.GetContext();
                // The body is read through a gzip decompressor. The response is closed only after
                // reading, so the app gets an answer to its post.
                using var body = new StreamReader(new GZipStream(context.Request.InputStream, CompressionMode.Decompress));
                string text = body.ReadToEnd();
                context.Response.Close();
                return text;
            });

            Assert.Equal("http://m.facebook.com" + Environment.NewLine, RunApp(port));
            // The wait is bounded, so a post that never comes fails the test after 30 seconds
            // instead of hanging it.
            string json = await received.WaitAsync(TimeSpan.FromSeconds(30));
            Assert.Contains("\"name\":\"App Launched - Facebook URI Launcher\"", json);
            Assert.Contains("\"iKey\":\"INSTRUMENTATION_KEY_PLACEHOLDER\"", json);
        }

        [Fact]
        public void LaunchStillExitsWhenTheEndpointNeverAnswers()
        {
            // This listener is started but never accepts, so the app's connection is queued and
            // gets no HTTP reply.
            TcpListener silent = Listen();
            try
            {
                Assert.Equal("http://m.facebook.com" + Environment.NewLine, RunApp(((IPEndPoint)silent.LocalEndpoint).Port));
            }
            finally
            {
                silent.Stop();
            }
        }
    }
}
