/*
 * Tests the shared mobile library's URL helper, Flurl listener chaining, REST base class and
 * request logger against a local HttpListener. The server starts once, on a free loopback port,
 * and answers every request with an empty JSON object, keeping only the last request's method,
 * content type and body in _received. The static constructor adds a trace listener that copies
 * every written message into Logged and starts RequestLogger, so the logging test reads what the
 * logger wrote through Trace.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Flurl;
using Flurl.Http;
using Flurl.Http.Configuration;
using Galsazo.Common.Mobile.Extensions;
using Galsazo.Common.Mobile.Helpers;
using Galsazo.Common.Mobile.Services;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Titan.Tests
{
    // One class: RequestLogger hooks FlurlHttp.GlobalSettings, so these must not run in parallel.
    public class LibraryTests
    {
        /// <summary>
        /// Shared by all tests, never cleared, and appended to under its own lock.
        /// </summary>
        private static readonly List<string> Logged = new List<string>();
        private static readonly Uri Address = StartServer();
        /// <summary>
        /// Holds only the latest request, so each test reads it right after awaiting its own call.
        /// </summary>
        private static (string Method, string ContentType, string Body) _received;

        private class Capture : TraceListener
        {
            public override void Write(string message)
            {
                lock (Logged)
                    Logged.Add(message);
            }

            public override void WriteLine(string message) => Write(message);
        }

        /// <summary>
        /// Exposes the base class's protected request helpers. Get adds a bearer header so the
        /// logger's masking can be checked.
        /// </summary>
        private class Service : AbstractRestService
        {
            public Service() : base(Address)
            {
            }

            /// <summary>
            /// Sends DELETE to items/1 with the given body, which may be null.
            /// </summary>
            public Task Delete(object body) => DeleteApiRequestAsync(body, new[] { "items", "1" });

            public Task<JObject> Get(string segment) => GetApiRequestAsync<JObject>(new[] { "api", segment },
                addHeaders: url => Task.FromResult(url.WithHeader("Authorization", "Bearer token-1234")));
        }

        // Start chains another pair of global listeners on every call, so only once per process.
        static LibraryTests()
        {
            Trace.Listeners.Add(new Capture());
            // Passes "ignored" as the segment whose requests the logger skips.
            RequestLogger.Start("ignored");
        }

        private static Uri StartServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var uri = new Uri($"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/");
            // Finds a free port by binding port zero and releasing it, then serves on that port.
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add(uri.ToString());
            listener.Start();
            // Serves requests one at a time, forever, in the background.
            Task.Run(async () =>
            {
                while (true)
                {
                    var context = await listener.GetContextAsync();
                    var request = context.Request;
                    _received = (request.HttpMethod, request.ContentType,
                        new StreamReader(request.InputStream).ReadToEnd());
                    context.Response.OutputStream.Write(Encoding.UTF8.GetBytes("{}"));
                    context.Response.Close();
                }
            });
            return uri;
        }

        [Fact]
        public void QueryValuesThatAreNullAreSkippedAndEmptyOnesKept()
        {
            var url = new Url("http://host/").AppendPathAndQuery(new[] { "a", "b" },
                new Dictionary<string, string> { ["page"] = "2", ["filter"] = null, ["empty"] = "" });

            // A null value drops its key, while an empty value is kept as "empty=".
            Assert.Equal("http://host/a/b?page=2&empty=", url.ToString());
        }

        [Fact]
        public async Task AddedListenersRunAfterTheEarlierOnesHaveFinished()
        {
            // Nulls keep the global listeners (RequestLogger's) out of these settings.
            var settings = new FlurlHttpSettings { BeforeCallAsync = null, AfterCallAsync = null, OnErrorAsync = null };
            var ran = new List<string>();
            var earlierDone = new TaskCompletionSource<bool>();
            // The earlier listeners are still working (an async header setter, say) until earlierDone.
            Func<FlurlCall, Task> Note(string name, bool earlier = false) => async call =>
            {
                if (earlier)
                    await earlierDone.Task;
                lock (ran)
                    ran.Add(name);
            };
            // Listeners marked earlier wait for earlierDone before they record themselves.
            settings.AddBeforeCallListener(Note("before 1", true));
            settings.AddBeforeCallListener(Note("before 2"));
            settings.AddAfterCallListener(Note("after 1", true));
            settings.AddAfterCallListener(Note("after 2"));
            settings.AddErrorListener(Note("error 1", true));
            settings.AddErrorListener(Note("error 2"));

            // Invokes each combined delegate once with a null call, which the listeners ignore.
            var calls = new[] { settings.BeforeCallAsync(null), settings.AfterCallAsync(null), settings.OnErrorAsync(null) };
            Assert.Empty(ran);
            // Nothing has been recorded yet and no call has finished, so each second listener is
            // still waiting for the first one.
            Assert.DoesNotContain(calls, call => call.IsCompleted);
            earlierDone.SetResult(true);
            await Task.WhenAll(calls);

            foreach (var kind in new[] { "before", "after", "error" })
                Assert.Equal(new[] { kind + " 1", kind + " 2" }, ran.FindAll(name => name.StartsWith(kind)));
        }

        [Fact]
        public async Task DeleteSendsAJsonBodyOnlyWhenOneIsGiven()
        {
            await new Service().Delete(null);
            // With no body, no content type is sent and the body is empty.
            Assert.Equal(("DELETE", (string)null, ""), _received);

            await new Service().Delete(new { Id = 7 });
            // A given body is sent as UTF-8 JSON.
            Assert.Equal(("DELETE", "application/json; charset=utf-8", "{\"Id\":7}"), _received);
        }

        [Fact]
        public async Task RequestLoggerMasksAuthorizationAndSkipsIgnoredSegments()
        {
            await new Service().Get("logged");
            await new Service().Get("ignored");

            string[] log;
            lock (Logged)
                log = Logged.ToArray();
            Assert.Contains(log, l => l.Contains("/api/logged") && l.Contains("Authorization:***"));
            // The token value is replaced by *** in the log, and requests with the ignored segment
            // are not logged at all.
            Assert.DoesNotContain(log, l => l.Contains("token-1234") || l.Contains("/api/ignored"));
        }
    }
}
