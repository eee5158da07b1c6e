/*
 * Writes each outgoing Flurl request and its response to debug output once Start attaches two
 * listeners to the global Flurl settings. Requests whose URL contains a listed path segment are
 * skipped. Any exception raised while building an entry is caught and written to the console, so a
 * logging failure does not surface from the HTTP call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Galsazo.Common.Mobile.Extensions;
using Flurl.Http;
using Flurl.Http.Configuration;
using Newtonsoft.Json.Linq;

namespace Galsazo.Common.Mobile.Helpers
{
    public static class RequestLogger
    {
        /// <summary>
        /// This list is shared by every request. Only Start adds to it, and only ShouldIgnore reads
        /// it.
        /// </summary>
        private static List<string> _ignoredRequests;
        
        static RequestLogger()
        {
            _ignoredRequests = new List<string>();
        }

        /// <summary>
        /// Each call adds more names and chains another pair of listeners, so calling it twice logs
        /// every request twice.
        /// </summary>
        public static void Start(params string[] ignoredRequests)
        {
            _ignoredRequests.AddRange(ignoredRequests);
            
            FlurlHttp.GlobalSettings.AddBeforeCallListener(BeforeCallAsync);
            FlurlHttp.GlobalSettings.AddAfterCallListener(AfterCallAsync);
        }

        private static bool ShouldIgnore(FlurlCall call)
        {
            // A segment must equal an ignored string exactly. Uri.Segments keeps trailing slashes,
            // so /api/users/5 yields "/", "api/", "users/" and "5".
            return call.Request.Url.ToUri().Segments
                .Any(s => _ignoredRequests.Contains(s));
        }
        
        private static Task BeforeCallAsync(FlurlCall call)
        {
            try
            {
                if (ShouldIgnore(call))
                    return Task.CompletedTask;
                
                var sb = new StringBuilder();
                sb.AppendLine("Request Start >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
                sb.AppendLine("REQUEST:");
                sb.AppendLine();
                sb.AppendLine($"METHOD: {call.Request.Verb}");
                sb.AppendLine($"URI: {call.Request.Url}");
                
                if (call.RequestBody != null)
                    sb.AppendLine($"CONTENT: {call.RequestBody}");
                
                sb.AppendLine("HEADERS:");

                foreach (var header in call.Request.Headers)
                {
                    // Authorization values are masked whatever their letter case, so credentials
                    // stay out of the log.
                    var headerValue = string.Equals(header.Name, "Authorization", StringComparison.OrdinalIgnoreCase)
                        ? "***"
                        : header.Value;
                    sb.AppendLine($"{header.Name}:{headerValue}");
                }
                Debug.WriteLine(sb.ToString());
            }
            catch(Exception e)
            {
                Console.WriteLine($"Error Logging Request {e}");
            }

            return Task.CompletedTask;
        }
        
        private static async Task AfterCallAsync(FlurlCall call)

        {
            try
            {
                // This uses the same ignore test as before the call, so a skipped request leaves
                // neither a request nor a response entry.
                if (ShouldIgnore(call))
                    return;

                var sb = new StringBuilder();
                sb.AppendLine("RESPONSE:");
                sb.AppendLine();
                sb.AppendLine($"URL: {call.Request.Url}");
                // StatusCode prints empty when the call has no response message.
                sb.AppendLine($"StatusCode: {call.HttpResponseMessage?.StatusCode}");
                // The body is read as text and reformatted through JToken.Parse. A non-JSON body
                // throws there and is logged as CONTENT: ERROR with the exception message.
                if (call.Response?.ResponseMessage.Content != null)
                {
                    try
                    {
                        var content = await call.Response.ResponseMessage.Content.ReadAsStringAsync();

                        if (!string.IsNullOrWhiteSpace(content))
                            sb.AppendLine($"CONTENT: {JToken.Parse(content)}");
                    }
                    catch (Exception e)
                    {
                        sb.AppendLine($"CONTENT: ERROR {e.Message}");
                    }
                }

                sb.AppendLine($"HEADERS: {call.Response?.ResponseMessage.Headers}");
                sb.AppendLine("[SAL]: Request End <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<");
                Debug.WriteLine(sb.ToString());
            }
            catch(Exception e)
            {
                Console.WriteLine($"Error Logging Request {e}");
            }
        }
    }
}
