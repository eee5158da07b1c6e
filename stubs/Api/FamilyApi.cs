// Stand-in for the family portal API server: a loopback HTTP server that signs in the users of its
// own users file, issues and checks tokens, and answers 503 while in maintenance.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading.Tasks;

namespace Titan.Api
{
    public class FamilyApi
    {
        private record User(string Email, string Password, string PersonId);

        private readonly object _lock = new object();
        private readonly List<User> _users;
        private readonly Dictionary<string, string> _accessTokens = new Dictionary<string, string>();
        private readonly Dictionary<string, string> _refreshTokens = new Dictionary<string, string>();
        private HttpListener _listener;

        public bool Maintenance { get; set; }
        public DateTime MaintenanceStart { get; set; }
        public string MinimumVersion { get; set; } = "2.0.0 (20000)";
        public List<string> Feedback { get; } = new List<string>();
        public Action<string> Log { get; set; } = Console.WriteLine;
        /// <summary>Keeps the issued refresh tokens across runs, as the real server's database does.</summary>
        public string TokensFile { get; set; }

        public FamilyApi(string usersFile = null)
        {
            usersFile ??= Path.Combine(Path.GetDirectoryName(typeof(FamilyApi).Assembly.Location), "users.json");
            _users = JsonSerializer.Deserialize<List<User>>(File.ReadAllText(usersFile),
                new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
            var now = DateTime.UtcNow.AddSeconds(30);
            MaintenanceStart = new DateTime(now.Ticks - now.Ticks % TimeSpan.TicksPerMinute, DateTimeKind.Utc);
        }

        public Uri Start(string url = "http://127.0.0.1:0/")
        {
            var uri = new Uri(url);
            if (uri.Port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                uri = new UriBuilder(uri) { Port = ((IPEndPoint)probe.LocalEndpoint).Port }.Uri;
                probe.Stop();
            }
            if (File.Exists(TokensFile))
                foreach (var kept in JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(TokensFile)))
                    _refreshTokens[kept.Key] = kept.Value;
            _listener = new HttpListener();
            _listener.Prefixes.Add(uri.ToString());
            _listener.Start();
            var listener = _listener;
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    try
                    {
                        var context = await listener.GetContextAsync();
                        _ = Task.Run(() => Serve(context));
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }
            });
            return uri;
        }

        public void Stop()
        {
            _listener?.Close();
            _listener = null;
        }

        private void Serve(HttpListenerContext context)
        {
            var request = context.Request;
            try
            {
                var body = new StreamReader(request.InputStream).ReadToEnd();
                var (status, result, note) = Maintenance
                    ? (503, new { Start = MaintenanceStart.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture) }, "maintenance")
                    : Handle(request, body);
                Log($"[api] {request.HttpMethod} {request.Url.AbsolutePath} -> {status} {note}");
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(result == null ? Array.Empty<byte>() : JsonSerializer.SerializeToUtf8Bytes(result));
                context.Response.Close();
            }
            catch (Exception)
            {
            }
        }

        private (int, object, string) Handle(HttpListenerRequest request, string body)
        {
            var fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            try
            {
                foreach (var p in JsonDocument.Parse(body).RootElement.EnumerateObject())
                {
                    fields[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : null;
                }
            }
            catch (Exception)
            {
            }
            string Field(string name) => fields.GetValueOrDefault(name);
            string personId;

            switch (request.HttpMethod + " " + request.Url.AbsolutePath.Trim('/').ToLowerInvariant())
            {
                case "GET api/familymobileapplicationversion":
                    return (200, new { MinimumVersion }, MinimumVersion);
                case "POST api/familyauthentication":
                    var user = _users.Find(u => string.Equals(u.Email, Field("Username"), StringComparison.OrdinalIgnoreCase)
                        && u.Password == Field("Password"));
                    return user == null
                        ? Error(400, "InvalidEmailOrPassword", Field("Username"))
                        : (200, Issue(user.PersonId), $"signed in {user.Email} ({user.PersonId}){(string.IsNullOrEmpty(Field("DeviceId")) ? "" : " device " + Field("DeviceId"))}");
                case "GET api/familyauthentication":
                    personId = PersonOf(request);
                    return personId == null ? Error(401, "Unauthorized", null) : (200, new { PersonId = personId }, "session of " + personId);
                case "POST api/familyrefreshtoken":
                    if (request.Headers["x-api-version"] != "2")
                    {
                        return Error(400, "Unsupported API version", request.Headers["x-api-version"]);
                    }
                    personId = Field("PersonId");
                    lock (_lock)
                    {
                        return personId != null && _refreshTokens.TryGetValue(personId, out var kept) && kept == Field("RefreshToken")
                            ? (200, Issue(personId), "new pair for " + personId)
                            : Error(400, "InvalidRefreshToken", personId);
                    }
                case "POST api/familypasswordreset":
                    var email = Field("Email");
                    return _users.Exists(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase))
                        ? (200, new { }, $"reset link for {email} at {Field("BaseUrl")}")
                        : Error(400, "Email not found", email);
                case "POST api/familymobilefeedback":
                    lock (Feedback)
                    {
                        Feedback.Add(Field("Feedback"));
                    }
                    return (200, new { }, $"feedback from {PersonOf(request) ?? "anonymous"}: {Field("Feedback")}");
                default:
                    return (404, null, "not found");
            }
        }

        private (int, object, string) Error(int status, string error, string about) =>
            (status, new { Errors = new[] { error } }, $"{error} {about}".Trim());

        private object Issue(string personId)
        {
            var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(20));
            var refreshToken = Convert.ToHexString(RandomNumberGenerator.GetBytes(20));
            lock (_lock)
            {
                _accessTokens[token] = personId;
                _refreshTokens[personId] = refreshToken;
                if (TokensFile != null)
                    File.WriteAllText(TokensFile, JsonSerializer.Serialize(_refreshTokens));
            }
            return new { Token = token, RefreshToken = refreshToken };
        }

        private string PersonOf(HttpListenerRequest request)
        {
            var parts = (request.Headers["Authorization"] ?? "").Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            lock (_lock)
            {
                return parts.Length == 2 && parts[0].Equals("basic", StringComparison.OrdinalIgnoreCase)
                    && _accessTokens.TryGetValue(parts[1].Trim(), out var id) ? id : null;
            }
        }
    }
}
