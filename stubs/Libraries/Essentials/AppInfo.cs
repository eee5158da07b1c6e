// Stand-in for Xamarin.Essentials AppInfo and VersionTracking: version and build from the shipped AndroidManifest.xml.
using System.Xml.Linq;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        public static string VersionString => Manifest("versionName");
        public static string BuildString => Manifest("versionCode");

        private static string Manifest(string attribute) =>
            XDocument.Load(StandIn.Device.ManifestPath).Root.Attribute(XName.Get(attribute, "http://schemas.android.com/apk/res/android"))?.Value;
    }

    public static class VersionTracking
    {
        public static string CurrentVersion => AppInfo.VersionString;
        public static string CurrentBuild => AppInfo.BuildString;
    }
}
