// Stand-in for Plugin.Fingerprint.Standard: the device's sensor (enrolled or not) and its prompt, answered touch or cancel.
using System;
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;
using StandIn;

namespace Plugin.Fingerprint.Standard
{
    public class StandardFingerprintImplementation : IFingerprint
    {
        public virtual Task<FingerprintAvailability> GetAvailabilityAsync(bool allowAlternativeAuthentication = false) =>
            Task.FromResult(Device.FingerprintEnrolled ? FingerprintAvailability.Available : FingerprintAvailability.NoFingerprint);

        public async Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig)
        {
            var answer = await Device.AskAsync($"[fingerprint] {authRequestConfig.Reason} (touch/cancel)");
            return new FingerprintAuthenticationResult { Authenticated = answer.Trim().Equals("touch", StringComparison.OrdinalIgnoreCase) };
        }
    }
}
