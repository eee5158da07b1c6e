// Stand-in for Android.Util.Log: logcat lines on the device output.
namespace Android.Util
{
    public static class Log
    {
        public static void Debug(string tag, string msg) => StandIn.Device.Print($"[log] {tag}: {msg}");
        public static void Info(string tag, string msg) => StandIn.Device.Print($"[log] {tag}: {msg}");
    }
}
