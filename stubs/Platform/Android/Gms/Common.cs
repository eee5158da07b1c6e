// Stand-in for Android.Gms.Common: Play Services, always available.
using Android.Content;

namespace Android.Gms.Common
{
    public sealed class GoogleApiAvailability : Java.Lang.Object
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        /// <summary>
        /// This always gives Success here, whatever the device has.
        /// </summary>
        public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;
    }

    public static class ConnectionResult
    {
        public const int Success = 0;
    }
}
