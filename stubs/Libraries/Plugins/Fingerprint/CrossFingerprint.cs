// Stand-in for Plugin.Fingerprint.CrossFingerprint: the shared sensor, with the activity and dialog type the app hands it.
using System;
using Plugin.Fingerprint.Abstractions;
using Plugin.Fingerprint.Standard;

namespace Plugin.Fingerprint
{
    public static class CrossFingerprint
    {
        public static IFingerprint Current { get; } = new StandardFingerprintImplementation();
        public static Func<Android.App.Activity> CurrentActivityResolver { get; private set; }
        public static Type DialogFragmentType { get; private set; }

        public static void SetCurrentActivityResolver(Func<Android.App.Activity> resolver) => CurrentActivityResolver = resolver;
        public static void SetDialogFragmentType<TFragment>() => DialogFragmentType = typeof(TFragment);
    }
}
