/*
 * Base class for API clients. It points the inherited REST client at the environment's base
 * address and attaches the stored token and an API version header to requests. It also turns
 * failed HTTP calls into app exceptions through one handler, registered globally for every Flurl
 * call in the process. The order of checks in HandleHttpErrorAsync decides which exception a
 * caller sees: no connectivity first, then a 503 maintenance response, then the server's error
 * body.
 */
using Flurl;
using Flurl.Http;
using Titan.Core.Tools.Constants;
using System.Threading.Tasks;
using Titan.Core.Interfaces;
using System;
using System.Net;
using Titan.DTO;
using Titan.Core.Tools.Exceptions;
using System.Linq;
using Galsazo.Common.Mobile.Services;
using Titan.Core.Tools;
using Titan.Core.Helpers;
using System.Net.Sockets;

namespace Titan.Core.Services
{
    public abstract class RestService : AbstractRestService
    {
        protected readonly ISecureStorageService SecureStorageService;
        protected readonly IEnvironmentConfig Config;

        /// <summary>
        /// Runs once, before RestService is first used; the handler then applies to all Flurl
        /// requests in the process, not only those from subclasses.
        /// </summary>
        static RestService()
        {
            FlurlHttp.Configure(settings => settings.OnErrorAsync = HandleHttpErrorAsync);
        }

        protected RestService(
            ISecureStorageService secureStorageService,
            IEnvironmentConfig config)
            : base(config.ApiBaseUrl)
        {
            SecureStorageService = secureStorageService;
            Config = config;
        }

        /// <summary>
        /// Reads the token saved under StorageKeys.AccessToken. Without one, the request is still
        /// built, with no Authorization header, rather than failing here.
        /// </summary>
        protected async Task<IFlurlRequest> SetAuthHeader(Url url)
        {
            var token = await SecureStorageService.RetrieveAsync<FamilyRefreshTokenResponseModel>(Constants.StorageKeys.AccessToken).ConfigureAwait(false);
            if(token is not null)
            {
                return url.WithHeader("Authorization", $"basic {token.Token}");
            }

            return new FlurlRequest(url);
        }

        /// <summary>
        /// Awaits SetAuthHeader first so the version header lands on the same request object; for
        /// example, apiVersion 2 sends x-api-version: 2.
        /// </summary>
        protected async Task<IFlurlRequest> SetAuthAndApiHeader(Url url, int apiVersion)
        {
            var request = await SetAuthHeader(url);
            request.WithHeader("x-api-version", apiVersion);
            return request;
        }

        private static async Task HandleHttpErrorAsync(FlurlCall call)
        {
            // Marking the call handled stops Flurl from throwing its own exception; the exceptions
            // thrown below take its place.
            call.ExceptionHandled = true;
            Exception e = call.Exception;

            // Checked before the status code, so any failure while offline surfaces as
            // NoInternetConnectionException even if a response arrived.
            if (!ConnectivityHelper.IsConnected)
            {
                throw new NoInternetConnectionException();
            }

            if (call.HttpResponseMessage?.StatusCode == HttpStatusCode.ServiceUnavailable)
            {
                // The 503 body carries the maintenance details; an unreadable body gives empty ones.
                var details = new MaintenanceResponseModel();
                try
                {
                    details = await call.Response.GetJsonAsync<MaintenanceResponseModel>() ?? details;
                }
                catch (Exception)
                {
                }

                throw new MaintenanceException { MaintenanceDetails = details };
            }

            if (e is FlurlHttpException fex)
            {
                // Starts as a generic unexpected-error exception and stays that way when the body
                // cannot be read as TitanServerExceptionDto or has no usable first error.
                var exceptionToThrow = new TitanServerException(null, Strings.UnexpectedError, e);
                try
                {
                    var apiException = await fex.GetResponseJsonAsync<TitanServerExceptionDto>();
                    // Only the first error string is mapped. Values in Constants.TitanErrorStrings
                    // get their message from Strings, and any other value is passed through as the
                    // message.
                    var error = apiException.Errors.FirstOrDefault();
                    if (!string.IsNullOrWhiteSpace(error))
                    {
                        var message = fex.Message;
                        switch (error)
                        {
                            case Constants.TitanErrorStrings.InvalidEmailOrPassword:
                                exceptionToThrow = new TitanServerException(apiException, Strings.InvalidEmailOrPassword, fex);
                                break;
                            case Constants.TitanErrorStrings.EmailNotFound:
                                exceptionToThrow = new TitanServerException(apiException, Strings.EmailNotFound, fex);
                                break;
                            default:
                                exceptionToThrow = new TitanServerException(apiException, error ?? message, fex);
                                break;
                        }
                    }
                }
                catch (Exception)
                {
                    //Errors could be null from controller
                }

                throw exceptionToThrow;
            }
        }
    }
}
