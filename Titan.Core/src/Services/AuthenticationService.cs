/*
 * Signs a family user in and out against the REST API and keeps the resulting tokens and person id
 * in secure storage. Before each login, token refresh or password reset, CheckNeedsUpdateAsync
 * asks the server for the minimum app version (cached in memory after the first call) and throws
 * AppOutOfDateException if this build is older. LoginAsync saves tokens. GetUserSessionDataAsync
 * then saves the person id, which RefreshTokenAsync reads and sends when renewing tokens.
 * ClearUserDataAsync removes those three stored entries on sign-out.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Flurl.Http;
using Microsoft.Extensions.Caching.Memory;
using MvvmCross;
using Titan.Core.Helpers;
using Titan.Core.Interfaces;
using Titan.Core.Tools;
using Titan.Core.Tools.Constants;
using Titan.Core.Tools.Exceptions;
using Titan.DTO;
using Xamarin.Essentials;

namespace Titan.Core.Services
{
    public class AuthenticationService : RestService, IAuthenticationService
    {
        /// <summary>
        /// Path segments appended to the API base URL by the RestService request helpers.
        /// </summary>
        private string[] FamilyAuthenticationSegments = {"api", "FamilyAuthentication"};
        private string[] FamilyRefreshTokenSegments = { "api", "FamilyRefreshToken" };
        private string[] FamilyPasswordResetSegments = { "api", "FamilyPasswordReset" };
        private string[] FamilyMobileApplicationVersionSegments = { "api", "FamilyMobileApplicationVersion" };
        /// <summary>
        /// Holds the version-check response under Constants.RequestCacheKeys.ApiVersionResponse, so
        /// repeated checks reuse one server reply unless bypassed.
        /// </summary>
        protected readonly IMemoryCache _memoryCache;

        public AuthenticationService(ISecureStorageService secureStorageService, IEnvironmentConfig config, IMemoryCache memoryCache) : base(
            secureStorageService, config)
        {
            _memoryCache = memoryCache;
        }
        
        public async Task<FamilyRefreshTokenResponseModel> LoginAsync(FamilyAuthenticateRequestModel request, CancellationToken token)
        {
            // Runs first so an out-of-date app fails with AppOutOfDateException before any
            // credentials are posted.
            await CheckNeedsUpdateAsync();
            
            request.OperatingSystem = DeviceInfo.Platform.ToString();
            // Height comes before width, so a 1920-high, 1080-wide display is sent as "1920x1080".
            request.ScreenResolution = $"{DeviceDisplay.MainDisplayInfo.Height}x{DeviceDisplay.MainDisplayInfo.Width}";
            request.DeviceType = DeviceInfo.Idiom.ToString();
            // Every platform other than Android reports "safari".
            request.Browser = DeviceInfo.Platform == DevicePlatform.Android ? "chrome" : "safari";
            var response = await PostApiRequestAsync<FamilyAuthenticateResponseModel>(request, FamilyAuthenticationSegments, null, null, token).ConfigureAwait(false);
            // Only the two token fields are copied from the login reply into the model that the
            // refresh endpoint also returns, so both paths store the same shape.
            var authTokens = new FamilyRefreshTokenResponseModel {Token = response.Token, RefreshToken = response.RefreshToken};
            // The same object is written under both the access-token and refresh-token keys, so
            // either cached getter returns both tokens.
            await SecureStorageService.StoreAsync(Constants.StorageKeys.AccessToken, authTokens);
            await SecureStorageService.StoreAsync(Constants.StorageKeys.RefreshToken, authTokens);
            return authTokens;
        }

        public async Task<FamilyRefreshTokenResponseModel> RefreshTokenAsync(FamilyRefreshTokenRequestModel request, CancellationToken token = default)
        {
            await CheckNeedsUpdateAsync();
            
            // The person id comes from GetUserSessionDataAsync; if that has not run since the last
            // ClearUserDataAsync, whatever RetrieveAsync yields for a missing key is sent.
            request.PersonId = await SecureStorageService.RetrieveAsync<string>(Constants.StorageKeys.PersonId).ConfigureAwait(false);
            request.DeviceType = DeviceInfo.Idiom.ToString();

            var authTokens = await PostApiRequestAsync<FamilyRefreshTokenResponseModel>(request, FamilyRefreshTokenSegments,
                null, r => SetAuthAndApiHeader(r, 2), token).ConfigureAwait(false);
            await SecureStorageService.StoreAsync(Constants.StorageKeys.AccessToken, authTokens);
            await SecureStorageService.StoreAsync(Constants.StorageKeys.RefreshToken, authTokens);
            return authTokens;
        }

        public Task<FamilyRefreshTokenResponseModel> GetCachedRefreshTokenAsync(CancellationToken token = default)
        {
            // Reads storage only and makes no network call.
            return SecureStorageService.RetrieveAsync<FamilyRefreshTokenResponseModel>(Constants.StorageKeys.RefreshToken);
        }

        public async Task<FamilyGetUserSessionDataResponseModel> GetUserSessionDataAsync(CancellationToken token = default)
        {
            var model = await GetApiRequestAsync<FamilyGetUserSessionDataResponseModel>(FamilyAuthenticationSegments, null, SetAuthHeader, token).ConfigureAwait(false);
            // Stores the person id that later token refreshes send to the server.
            await SecureStorageService.StoreAsync(Constants.StorageKeys.PersonId, model.PersonId).ConfigureAwait(false);
            return model;
        }

        public Task ClearUserDataAsync(CancellationToken token = default)
        {
            List<Task> tasks = new List<Task>();
            tasks.Add(SecureStorageService.RemoveAsync(Constants.StorageKeys.RefreshToken));
            tasks.Add(SecureStorageService.RemoveAsync(Constants.StorageKeys.AccessToken));
            tasks.Add(SecureStorageService.RemoveAsync(Constants.StorageKeys.PersonId));
            // The notification settings are reset at once, before the storage removals collected
            // above have finished.
            Settings.LastNotificationPath = string.Empty;
            Settings.LastNotificationDistrict = string.Empty;
            // The returned task completes when all three removals finish and faults if any of them
            // fails.
            return Task.WhenAll(tasks);
        }

        public async Task RequestPasswordResetAsync(CreatePasswordResetRequestModel request, CancellationToken token = default)
        {
            await CheckNeedsUpdateAsync();
            await PostApiRequestAsync(request, FamilyPasswordResetSegments, null, null, token);
        }

        public async Task CheckNeedsUpdateAsync(bool bypassCache = false, CancellationToken token = default)
        {
            FamilyMobileApplicationVersionResponse response;
            // When bypassCache is true the cache is skipped and the fresh reply overwrites the
            // cached one.
            if (bypassCache || !_memoryCache.TryGetValue(Constants.RequestCacheKeys.ApiVersionResponse, out response))
            {
                response = await GetApiRequestAsync<FamilyMobileApplicationVersionResponse>(
                    FamilyMobileApplicationVersionSegments, null, null, token).ConfigureAwait(false);
                _memoryCache.Set(Constants.RequestCacheKeys.ApiVersionResponse, response);
            }

            // A null reply is treated as no update required, and a reply whose versions cannot be
            // parsed also passes, because CheckNeedsAppUpdate returns false then.
            if (response != null && response.CheckNeedsAppUpdate())
            {
                throw new AppOutOfDateException();
            }
        }

        public Task CheckForMaintenanceAsync(CancellationToken token = default)
        {
            // Calls the same version endpoint but neither caches the reply nor checks it; only
            // failures raised by the request itself reach the caller.
            return GetApiRequestAsync<FamilyMobileApplicationVersionResponse>(
                FamilyMobileApplicationVersionSegments, null, null, token);
        }

        public Task ClearAccessTokenAsync(CancellationToken token = default)
        {
            // Removes only the access-token entry and leaves the refresh-token entry in place.
            return SecureStorageService.RemoveAsync(Constants.StorageKeys.AccessToken);
        }

        public Task<FamilyRefreshTokenResponseModel> GetCachedAccessTokenAsync(CancellationToken token = default)
        {
            return SecureStorageService.RetrieveAsync<FamilyRefreshTokenResponseModel>(Constants.StorageKeys.AccessToken);
        }
    }
}
