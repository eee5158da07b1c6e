// Stand-in for Plugin.Fingerprint.Standard: the device's sensor (enrolled or not) and its prompt, answered touch or cancel,
// shown in a dialog fragment of the type the app set, created on the resolver's activity.
using System;
using System.Threading.Tasks;
using Android.Graphics.Drawables;
using Plugin.Fingerprint.Abstractions;
using Plugin.Fingerprint.Dialog;
using StandIn;

namespace Plugin.Fingerprint.Standard
{
    public class StandardFingerprintImplementation : IFingerprint
    {
        public virtual Task<FingerprintAvailability> GetAvailabilityAsync(bool allowAlternativeAuthentication = false) =>
            Task.FromResult(Device.FingerprintEnrolled ? FingerprintAvailability.Available : FingerprintAvailability.NoFingerprint);

        public async Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig)
        {
            var dialog = (FingerprintDialogFragment)Activator.CreateInstance(CrossFingerprint.DialogFragmentType ?? typeof(FingerprintDialogFragment));
            dialog.Activity = CrossFingerprint.CurrentActivityResolver?.Invoke();
            var view = dialog.OnCreateView(dialog.Activity?.LayoutInflater, null, null);
            var background = view?.Background is ColorDrawable color ? $", background #{(uint)color.Color.Argb:X8}" : "";
            var answer = await Device.AskAsync($"[fingerprint] {authRequestConfig.Reason} (touch/cancel) [dialog {dialog.GetType().Name}{background}]");
            return new FingerprintAuthenticationResult { Authenticated = answer.Trim().Equals("touch", StringComparison.OrdinalIgnoreCase) };
        }
    }
}
