/*
 * Contract for sign-in and session work against the API. Login, token refresh and both
 * cached-token reads all return FamilyRefreshTokenResponseModel. The other methods fetch session
 * data, clear stored data, request password resets and run the update and maintenance checks.
 * Every method takes an optional cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using Titan.DTO;

namespace Titan.Core.Interfaces
{
    public interface IAuthenticationService
    {
        Task<FamilyRefreshTokenResponseModel> LoginAsync(FamilyAuthenticateRequestModel request, CancellationToken token = default);
        Task<FamilyRefreshTokenResponseModel> RefreshTokenAsync(FamilyRefreshTokenRequestModel request, CancellationToken token = default);
        Task<FamilyRefreshTokenResponseModel> GetCachedRefreshTokenAsync(CancellationToken token = default);
        Task<FamilyRefreshTokenResponseModel> GetCachedAccessTokenAsync(CancellationToken token = default);
        Task<FamilyGetUserSessionDataResponseModel> GetUserSessionDataAsync(CancellationToken token = default);
        Task ClearUserDataAsync(CancellationToken token = default);
        Task ClearAccessTokenAsync(CancellationToken token = default);
        Task RequestPasswordResetAsync(CreatePasswordResetRequestModel request, CancellationToken token = default);
        Task CheckNeedsUpdateAsync(bool bypassCache = false, CancellationToken token = default);
        Task CheckForMaintenanceAsync(CancellationToken token = default);
    }
}
