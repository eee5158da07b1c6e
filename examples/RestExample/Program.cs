using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Flurl;
using Flurl.Http;
using Galsazo.Common.Mobile.Helpers;
using Galsazo.Common.Mobile.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RestExample
{
    public class Echo
    {
        public int Id { get; set; }
        public string Method { get; set; }
        public string Path { get; set; }
    }

    // A caller's service: each call goes to api/items/42?page=2 (the null "filter" is skipped).
    public class ItemService : AbstractRestService
    {
        private static readonly string[] Item = { "api", "items", "42" };
        private static readonly Dictionary<string, string> Query =
            new Dictionary<string, string> { ["page"] = "2", ["filter"] = null };
        private static readonly object Body = new { Name = "Ann", Count = 3 };

        public ItemService(Uri baseUri) : base(baseUri)
        {
        }

        private static Task<IFlurlRequest> Auth(Url url) =>
            Task.FromResult(url.WithHeader("Authorization", "Bearer secret-token"));

        private static MultipartFormDataContent Form() =>
            new MultipartFormDataContent { { new StringContent("hello"), "note" } };

        private static async Task<Echo> NoResult(Task call)
        {
            await call;
            return null;
        }

        public (string Name, Func<Task<Echo>> Call)[] Calls() => new (string, Func<Task<Echo>>)[]
        {
            ("GET", () => GetApiRequestAsync<Echo>(Item, Query, Auth)),
            ("POST with result", () => PostApiRequestAsync<Echo>(Body, Item, Query)),
            ("POST without result", () => NoResult(PostApiRequestAsync(Body, Item, Query, Auth))),
            ("PUT JSON", () => NoResult(PutApiRequestAsync(Body, Item, Query))),
            ("PUT no body", () => NoResult(PutApiRequestAsync(pathSegments: Item, queryParams: Query))),
            ("PUT with result", () => PutApiRequestAsync<Echo>(Body, Item, Query, Auth)),
            ("PATCH with result", () => PatchApiRequestAsync<Echo>(Body, Item, Query)),
            ("PATCH without result", () => NoResult(PatchApiRequestAsync(Body, Item, Query))),
            ("DELETE with body", () => NoResult(DeleteApiRequestAsync(Body, Item, Query, Auth))),
            ("DELETE no body", () => NoResult(DeleteApiRequestAsync(null, Item, Query))),
            ("DELETE with body, result", () => DeleteApiRequestAsync<Echo>(Body, Item, Query)),
            ("DELETE no body, result", () => DeleteApiRequestAsync<Echo>(null, Item, Query, Auth)),
            ("multipart PUT", () => NoResult(PutApiMultipartDataAsync(Form(), Item, Query))),
            ("multipart POST", () => NoResult(PostApiMultipartDataAsync(Form(), Item, Query, Auth))),
            ("GET api/ignored (not logged)", () => GetApiRequestAsync<Echo>(new[] { "api", "ignored" })),
        };
    }

    public static class Program
    {
        private static string _lastReceived;

        // Loopback endpoint that answers every request with what it received, as JSON.
        private static Uri StartEcho()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var baseUri = new Uri($"http://127.0.0.1:{port}/");
            var listener = new HttpListener();
            listener.Prefixes.Add(baseUri.ToString());
            listener.Start();
            Task.Run(async () =>
            {
                for (var id = 1; ; id++)
                {
                    var context = await listener.GetContextAsync();
                    var request = context.Request;
                    var echo = new JObject
                    {
                        ["Id"] = id,
                        ["Method"] = request.HttpMethod,
                        ["Path"] = request.Url.AbsolutePath,
                        ["Query"] = request.Url.Query,
                        ["Authorization"] = request.Headers["Authorization"],
                        ["ContentType"] = request.ContentType,
                        ["Body"] = new StreamReader(request.InputStream).ReadToEnd(),
                    };
                    _lastReceived = echo.ToString(Formatting.None);
                    var bytes = Encoding.UTF8.GetBytes(_lastReceived);
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            });
            return baseUri;
        }

        public static async Task Main()
        {
            // RequestLogger writes through Debug.WriteLine; this sends it to the console.
            Trace.Listeners.Add(new ConsoleTraceListener());
            RequestLogger.Start("ignored");
            var service = new ItemService(StartEcho());

            foreach (var (name, call) in service.Calls())
            {
                var result = await call();
                Console.WriteLine($"=== {name}\n  server received: {_lastReceived}");
                Console.WriteLine(result == null
                    ? "  got back: no result"
                    : $"  got back: Echo #{result.Id} of {result.Method} {result.Path}");
                Console.WriteLine();
            }
        }
    }
}
