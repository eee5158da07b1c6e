// Stand-in for Android.OS: Bundle, the OS version (API 28) and the app process.
using System;
using System.Collections.Generic;

namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public string GetString(string key) => _values.TryGetValue(key, out var value) ? value : null;
        public void PutString(string key, string value) => _values[key] = value;

        public void PutAll(Bundle bundle)
        {
            foreach (var pair in bundle._values)
                _values[pair.Key] = pair.Value;
        }
    }

    public enum BuildVersionCodes
    {
        M = 23,
        O = 26,
        P = 28
    }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }
    }

    public static class Process
    {
        public static int MyPid() => System.Diagnostics.Process.GetCurrentProcess().Id;

        /// <summary>
        /// The pid is ignored here and the whole running process exits, while Android kills only
        /// the given process.
        /// </summary>
        public static void KillProcess(int pid)
        {
            StandIn.Device.Print("[device] app process killed");
            Environment.Exit(0);
        }
    }
}
