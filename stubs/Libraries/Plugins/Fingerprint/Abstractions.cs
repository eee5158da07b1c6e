// Stand-in for Plugin.Fingerprint.Abstractions: the sensor's interface, availability, request and result.
using System.Threading.Tasks;

namespace Plugin.Fingerprint.Abstractions
{
    public interface IFingerprint
    {
        Task<FingerprintAvailability> GetAvailabilityAsync(bool allowAlternativeAuthentication = false);
        Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig);
    }

    public enum FingerprintAvailability
    {
        Available,
        NoApi,
        NoFingerprint
    }

    public class AuthenticationRequestConfiguration
    {
        public AuthenticationRequestConfiguration(string reason)
        {
            Reason = reason;
        }

        public string Reason { get; }
        public string CancelTitle { get; set; }
    }

    public class FingerprintAuthenticationResult
    {
        /// <summary>
        /// Plain setter here; the plugin computes Authenticated from the result's Status.
        /// </summary>
        public bool Authenticated { get; set; }
    }
}
