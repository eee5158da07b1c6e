// Stand-in for Android.Content.PM: the package manager's launch intent and the activity attribute enums.
using System;

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Portrait = 1
    }

    [Flags]
    public enum SoftInput
    {
        StateHidden = 2,
        AdjustPan = 32
    }

    public class PackageManager : Java.Lang.Object
    {
        public Intent GetLaunchIntentForPackage(string packageName) => StandIn.AndroidSystem.LaunchIntent();
    }
}
