/*
 * Base for API clients that exchange JSON with endpoints below one base address through Flurl.
 * Every request method builds a new Url from BaseUri and appends the given path segments and
 * non-null query parameters. It then either sends that Url directly or first hands it to the
 * caller's addHeaders callback, which returns the configured request to send. Generic variants
 * deserialize the JSON response into T; the others only await completion. DELETE with a body, the
 * multipart uploads and the body-less PUT go through SendAsync or PutAsync with explicit content.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Galsazo.Common.Mobile.Extensions;
using Flurl;
using Flurl.Http;
using Newtonsoft.Json;

namespace Galsazo.Common.Mobile.Services
{
    public abstract class AbstractRestService
    {
        // ReSharper disable once InconsistentNaming
        protected readonly Uri BaseUri;

        protected AbstractRestService(Uri baseUri)
        {
            // The address is kept as given and becomes the root of every request path.
            BaseUri = baseUri;
        }

        /// <summary>
        /// Reads the response body as JSON into T. The token is honoured with or without
        /// addHeaders.
        /// </summary>
        protected Task<T> GetApiRequestAsync<T>(
            IEnumerable<string> pathSegments = null,
            Dictionary<string, string> queryParams = null,
            Func<Url, Task<IFlurlRequest>> addHeaders = null,
            CancellationToken token = default(CancellationToken))
        {
            // Passes all arguments unchanged to the private GetRequestAsync.
            return GetRequestAsync<T>(
                pathSegments,
                queryParams,
                addHeaders,
                token);
        }

        private async Task<T> GetRequestAsync<T>(
            IEnumerable<string> pathSegments = null,
            Dictionary<string, string> queryParams = null,
            Func<Url, Task<IFlurlRequest>> addHeaders = null,
            CancellationToken token = default(CancellationToken))
        {
            var call = new Url(
                    BaseUri)
                .AppendPathAndQuery(
                    pathSegments,
                    queryParams);

            // Without addHeaders, the Url itself is sent using only the configured Flurl settings.
            if (addHeaders == null)
                return await call
                    .GetJsonAsync<T>(
                        token,
                        HttpCompletionOption.ResponseContentRead)
                    .ConfigureAwait(false);

            // addHeaders receives the finished Url, query included, and must return the request to
            // send. Its task is awaited first, so a callback that throws stops the call before any
            // request goes out.
            return await (await addHeaders(call).ConfigureAwait(false))
                .GetJsonAsync<T>(
                    token,
                    HttpCompletionOption.ResponseContentRead)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Sends postBody as JSON with POST and returns the response body deserialized into T,
        /// through PostRequestAsync.
        /// </summary>
        protected Task<T> PostApiRequestAsync<T>(
            object postBody,
            IEnumerable<string> pathSegments = null,
            Dictionary<string, string> queryParams = null,
            Func<Url, Task<IFlurlRequest>> addHeaders = null,
            CancellationToken token = default(CancellationToken))
        {
            return PostRequestAsync<T>(
                postBody,
                pathSegments,
                queryParams,
                addHeaders,
                token);
        }

        /// <summary>
        /// Posts postBody as JSON and waits for the whole response without reading it into a type.
        /// </summary>
        protected async Task PostApiRequestAsync(
            object postBody,
            IEnumerable<string> pathSegments = null,
            Dictionary<string, string> queryParams = null,
            Func<Url, Task<IFlurlRequest>> addHeaders = null,
            CancellationToken token = default(CancellationToken))
        {
            var call = new Url(
                    BaseUri)
                .AppendPathAndQuery(
                    pathSegments,
                    queryParams);

            if (addHeaders == null)
            {
                // ResponseContentRead makes the returned task complete only after the full
                // response body has been buffered.
                await call
                    .PostJsonAsync(
                        postBody,
                        default(CancellationToken),
                        HttpCompletionOption.ResponseContentRead)
                    .ConfigureAwait(false);
            }
            else
            {
                // The callback's task finishes before the POST starts, so any async work it does,
                // such as obtaining a header value, is done before sending.
                await (await addHeaders(call).ConfigureAwait(false))
                    .PostJsonAsync(
                        postBody,
                        default(CancellationToken),
                        HttpCompletionOption.ResponseContentRead)
                    .ConfigureAwait(false);
            }
        }

        /// <summary>
        /// PostJsonAsync yields the response task and ReceiveJson&lt;T&gt; chains onto it, so a
        /// single await covers both sending and deserializing.
        /// </summary>
        private async Task<T> PostRequestAsync<T>(
            object postBody,
            IEnumerable<string> pathSegments = null,
            Dictionary<string, string> queryParams = null,
            Func<Url, Task<IFlurlRequest>> addHeaders = null,
            CancellationToken token = default(CancellationToken))
        {
            // The Url is built per call, so concurrent requests from one service instance share no
            // Url state.
            var call = new Url(
                    BaseUri)
                .AppendPathAndQuery(
                    pathSegments,
                    queryParams);

            // Both branches run through Flurl's global settings, so listeners registered there,
            // like RequestLogger's, fire for these calls too.
            if (addHeaders == null)
            {
                return await call
                    .PostJsonAsync(
                        postBody,
                        default(CancellationToken),
                        HttpCompletionOption.ResponseContentRead)
                    .ReceiveJson<T>()
                    .ConfigureAwait(false);
            }

            return await (await addHeaders(call).ConfigureAwait(false))
                .PostJsonAsync(
                    postBody,
                    default(CancellationToken),
                    HttpCompletionOption.ResponseContentRead)
                .ReceiveJson<T>()
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Returns the DELETE response deserialized into T. postBody may be null for a plain
        /// DELETE.
        /// </summary>
        protected Task<T> DeleteApiRequestAsync<T>(
            object postBody,
            IEnumerable<string> pathSegments = null,
            Dictionary<string, string> queryParams = null,
            Func<Url, Task<IFlurlRequest>> addHeaders = null,
            CancellationToken token = default(CancellationToken))
        {
            return DeleteRequestAsync<T>(
                postBody,
                pathSegments,
                queryParams,
                addHeaders,
                token);
        }

        /// <summary>
        /// Picks one of two ways of sending DELETE depending on whether a body is present, and in
        /// each way one of two depending on addHeaders.
        /// </summary>
        protected async Task DeleteApiRequestAsync(
            object postBody,
            IEnumerable<string> pathSegments = null,
            Dictionary<string, string> queryParams = null,
            Func<Url, Task<IFlurlRequest>> addHeaders = null,
            CancellationToken token = default(CancellationToken))
        {
            var call = new Url(
                    BaseUri)
                .AppendPathAndQuery(
                    pathSegments,
                    queryParams);

            // A null postBody sends a body-less DELETE through DeleteAsync.
            if (postBody == null)
            {
                if (addHeaders == null)
                {
                    await call
                        .DeleteAsync(
                            default(CancellationToken),
                            HttpCompletionOption.ResponseContentRead)
                        .ConfigureAwait(false);
                }
                else
                {
                    await (await addHeaders(call).ConfigureAwait(false))
                        .DeleteAsync(
                            default(CancellationToken),
                            HttpCompletionOption.ResponseContentRead)
                        .ConfigureAwait(false);
                }
            }
            else
            {
                // DeleteAsync carries no content, so a body is serialized with Json.NET here,
                // wrapped as UTF-8 application/json and sent through SendAsync with
                // HttpMethod.Delete.
                var value = JsonConvert.SerializeObject(postBody);
                var content = new StringContent(
                    value,
                    Encoding.UTF8,
                    "application/json");

                if (addHeaders == null)
                {
                    await call.SendAsync(HttpMethod.Delete, content, default(CancellationToken),
                            HttpCompletionOption.ResponseContentRead)
                        .ConfigureAwait(false);
                }
                else
                {
                    await (await addHeaders(call).ConfigureAwait(false)).SendAsync(HttpMethod.Delete,
                            content, default(CancellationToken),
                            HttpCompletionOption.ResponseContentRead)
                        .ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Has the same branches as the untyped DeleteApiRequestAsync, with ReceiveJson&lt;T&gt;
        /// reading the response in each of the four paths.
        /// </summary>
        private async Task<T> DeleteRequestAsync<T>(
            object postBody,
            IEnumerable<string> pathSegments = null,
            Dictionary<string, string> queryParams = null,
            Func<Url, Task<IFlurlRequest>> addHeaders = null,
            CancellationToken token = default(CancellationToken))
        {
            var call = new Url(
                    BaseUri)
                .AppendPathAndQuery(
                    pathSegments,
                    queryParams);

            if (postBody == null)
            {
                if (addHeaders == null)
                {
                    return await call
                        .DeleteAsync(
                            default(CancellationToken),
                            HttpCompletionOption.ResponseContentRead)
                        .ReceiveJson<T>()
                        .ConfigureAwait(false);
                }

                return await (await addHeaders(call).ConfigureAwait(false))
                    .DeleteAsync(
                        default(CancellationToken),
                        HttpCompletionOption.ResponseContentRead)
                    .ReceiveJson<T>()
                    .ConfigureAwait(false);
            }

            // JsonConvert uses its own default settings here, not Flurl's configured serializer,
            // so settings given to Flurl's serializer do not shape this body.
            var value = JsonConvert.SerializeObject(postBody);
            var content = new StringContent(
                value,
                Encoding.UTF8,
                "application/json");

            if (addHeaders == null)
            {
                return await call.SendAsync(HttpMethod.Delete, content, default(CancellationToken),
                        HttpCompletionOption.ResponseContentRead)
                    .ReceiveJson<T>()
                    .ConfigureAwait(false);
            }

            return await (await addHeaders(call)
                    .ConfigureAwait(false))
                .SendAsync(HttpMethod.Delete, content, default(CancellationToken),
                    HttpCompletionOption.ResponseContentRead)
                .ReceiveJson<T>()
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Sends postBody as JSON with PATCH and returns the response deserialized into T, through
        /// PatchRequestAsync.
        /// </summary>
        protected Task<T> PatchApiRequestAsync<T>(
            object postBody,
            IEnumerable<string> pathSegments = null,
            Dictionary<string, string> queryParams = null,
            Func<Url, Task<IFlurlRequest>> addHeaders = null,
            CancellationToken token = default(CancellationToken))
        {
            return PatchRequestAsync<T>(
                postBody,
                pathSegments,
                queryParams,
                addHeaders,
                token);
        }

        /// <summary>
        /// This PATCH variant awaits the full response but does not read its content.
        /// </summary>
        protected async Task PatchApiRequestAsync(
            object postBody,
            IEnumerable<string> pathSegments = null,
            Dictionary<string, string> queryParams = null,
            Func<Url, Task<IFlurlRequest>> addHeaders = null,
            CancellationToken token = default(CancellationToken))
        {
            var call = new Url(
                    BaseUri)
                .AppendPathAndQuery(
                    pathSegments,
                    queryParams);

            if (addHeaders == null)
            {
                await call
                    .PatchJsonAsync(
                        postBody,
                        default(CancellationToken),
                        HttpCompletionOption.ResponseContentRead)
                    .ConfigureAwait(false);
            }
            else
            {
                await (await addHeaders(call)
                        .ConfigureAwait(false))
                    .PatchJsonAsync(
                        postBody,
                        default(CancellationToken),
                        HttpCompletionOption.ResponseContentRead)
                    .ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Follows PostRequestAsync step for step, with PatchJsonAsync in place of PostJsonAsync.
        /// </summary>
        private async Task<T> PatchRequestAsync<T>(
            object postBody,
            IEnumerable<string> pathSegments = null,
            Dictionary<string, string> queryParams = null,
            Func<Url, Task<IFlurlRequest>> addHeaders = null,
            CancellationToken token = default(CancellationToken))
        {
            var call = new Url(
                    BaseUri)
                .AppendPathAndQuery(
                    pathSegments,
                    queryParams);

            if (addHeaders == null)
            {
                return await call
                    .PatchJsonAsync(
                        postBody,
                        default(CancellationToken),
                        HttpCompletionOption.ResponseContentRead)
                    .ReceiveJson<T>()
                    .ConfigureAwait(false);
            }

            return await (await addHeaders(call)
                    .ConfigureAwait(false))
                .PatchJsonAsync(
                    postBody,
                    default(CancellationToken),
                    HttpCompletionOption.ResponseContentRead)
                .ReceiveJson<T>()
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Sends body as JSON with PUT and returns the response deserialized into T, through
        /// PutRequestAsync.
        /// </summary>
        protected Task<T> PutApiRequestAsync<T>(
            object body,
            IEnumerable<string> pathSegments = null,
            Dictionary<string, string> queryParams = null,
            Func<Url, Task<IFlurlRequest>> addHeaders = null,
            CancellationToken token = default(CancellationToken))
        {
            return PutRequestAsync<T>(
                body,
                pathSegments,
                queryParams,
                addHeaders,
                token);
        }

        /// <summary>
        /// Sends a PUT with a JSON body; the response is awaited but not read into a type.
        /// </summary>
        protected async Task PutApiRequestAsync(
            object body,
            IEnumerable<string> pathSegments = null,
            Dictionary<string, string> queryParams = null,
            Func<Url, Task<IFlurlRequest>> addHeaders = null,
            CancellationToken token = default(CancellationToken))
        {
            var call = new Url(
                    BaseUri)
                .AppendPathAndQuery(
                    pathSegments,
                    queryParams);

            if (addHeaders == null)
            {
                await call
                    .PutJsonAsync(
                        body,
                        default(CancellationToken),
                        HttpCompletionOption.ResponseContentRead)
                    .ConfigureAwait(false);
            }
            else
            {
                await (await addHeaders(call).ConfigureAwait(false))
                    .PutJsonAsync(
                        body,
                        default(CancellationToken),
                        HttpCompletionOption.ResponseContentRead)
                    .ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Sends caller-built multipart form content with PUT. The content object is passed through
        /// unchanged, so its parts and boundary come from the caller.
        /// </summary>
        protected async Task PutApiMultipartDataAsync(MultipartFormDataContent content,
            IEnumerable<string> pathSegments = null,
            Dictionary<string, string> queryParams = null,
            Func<Url, Task<IFlurlRequest>> addHeaders = null,
            CancellationToken token = default(CancellationToken))
        {
            await SendApiMultipartDataAsync(content, HttpMethod.Put, pathSegments,
                queryParams, addHeaders, token).ConfigureAwait(false);
        }
        
        /// <summary>
        /// POST counterpart of PutApiMultipartDataAsync, sharing the same send path.
        /// </summary>
        protected async Task PostApiMultipartDataAsync(MultipartFormDataContent content,
            IEnumerable<string> pathSegments = null,
            Dictionary<string, string> queryParams = null,
            Func<Url, Task<IFlurlRequest>> addHeaders = null,
            CancellationToken token = default(CancellationToken))
        {
            await SendApiMultipartDataAsync(content, HttpMethod.Post, pathSegments,
                queryParams, addHeaders, token).ConfigureAwait(false);
        }

        /// <summary>
        /// Serves both multipart methods. method chooses the HTTP verb, and content goes out as
        /// built, with no JSON serialization.
        /// </summary>
        private async Task SendApiMultipartDataAsync(MultipartFormDataContent content, HttpMethod method,
            IEnumerable<string> pathSegments = null,
            Dictionary<string, string> queryParams = null,
            Func<Url, Task<IFlurlRequest>> addHeaders = null,
            CancellationToken token = default(CancellationToken))
        {
            var call = new Url(
                    BaseUri)
                .AppendPathAndQuery(
                    pathSegments,
                    queryParams);

            if (addHeaders == null)
            {
                await call
                    .SendAsync(method, content, default(CancellationToken),
                        HttpCompletionOption.ResponseContentRead)
                    .ConfigureAwait(false);
            }
            else
            {
                await (await addHeaders(call).ConfigureAwait(false))
                    .SendAsync(method, content, default(CancellationToken),
                        HttpCompletionOption.ResponseContentRead)
                    .ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Overload without a body that sends PUT with null content, so only the path, query and
        /// headers carry information.
        /// </summary>
        protected async Task PutApiRequestAsync(
            IEnumerable<string> pathSegments = null,
            Dictionary<string, string> queryParams = null,
            Func<Url, Task<IFlurlRequest>> addHeaders = null,
            CancellationToken token = default(CancellationToken))
        {
            var call = new Url(
                    BaseUri)
                .AppendPathAndQuery(
                    pathSegments,
                    queryParams);

            if (addHeaders == null)
            {
                await call
                    .PutAsync
                    (null, default(CancellationToken),
                        HttpCompletionOption.ResponseContentRead)
                    .ConfigureAwait(false);
            }
            else
            {
                await (await addHeaders(call).ConfigureAwait(false))
                    .PutAsync
                    (null, default(CancellationToken),
                        HttpCompletionOption.ResponseContentRead)
                    .ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Flurl serializes body through PutJsonAsync, and ReceiveJson&lt;T&gt; reads the reply in
        /// the same awaited chain.
        /// </summary>
        private async Task<T> PutRequestAsync<T>(
            object body,
            IEnumerable<string> pathSegments = null,
            Dictionary<string, string> queryParams = null,
            Func<Url, Task<IFlurlRequest>> addHeaders = null,
            CancellationToken token = default(CancellationToken))
        {
            var call = new Url(
                    BaseUri)
                .AppendPathAndQuery(
                    pathSegments,
                    queryParams);

            // Without addHeaders the Url is sent directly. Otherwise the request returned by the
            // callback is sent, exactly as in the POST and PATCH methods.
            if (addHeaders == null)
            {
                return await call
                    .PutJsonAsync(
                        body,
                        default(CancellationToken),
                        HttpCompletionOption.ResponseContentRead)
                    .ReceiveJson<T>()
                    .ConfigureAwait(false);
            }

            return await (await addHeaders(call).ConfigureAwait(false))
                .PutJsonAsync(
                    body,
                    default(CancellationToken),
                    HttpCompletionOption.ResponseContentRead)
                .ReceiveJson<T>()
                .ConfigureAwait(false);
        }
    }
}
