/*
 * Reports fingerprint availability only on Android 6.0 (API level M) or later, and only when the
 * current activity returns a fingerprint system service. Otherwise it answers NoApi without
 * running the plugin's base check.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Plugin.CurrentActivity;
using Plugin.Fingerprint.Standard;
using Plugin.Fingerprint.Abstractions;
using Titan.Core.Helpers;

namespace Droid.Services
{
    public class FingerprintService : StandardFingerprintImplementation
    {
        public override Task<FingerprintAvailability> GetAvailabilityAsync(bool allowAlternativeAuthentication = false)
        {
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.M && CrossCurrentActivity.Current.Activity.GetSystemService(Context.FingerprintService) != null)
               return base.GetAvailabilityAsync(allowAlternativeAuthentication);

            return Task.FromResult(FingerprintAvailability.NoApi);
        }
    }
}
