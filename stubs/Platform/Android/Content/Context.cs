// Stand-in for Android.Content.Context: starting activities, system services, package name and resources.
using System;
using System.Xml.Linq;
using Android.Content.PM;
using Android.Content.Res;
using Android.Runtime;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";
        public const string FingerprintService = "fingerprint";

        protected Context()
        {
        }

        protected Context(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public string PackageName => (string)XDocument.Load(StandIn.Device.ManifestPath).Root.Attribute("package");
        public PackageManager PackageManager { get; } = new PackageManager();
        public Resources Resources { get; } = new Resources();
        public Resources.Theme Theme { get; } = new Resources.Theme();

        public void StartActivity(Intent intent) => StandIn.AndroidSystem.StartActivity(intent);

        /// <summary>
        /// Any other name gives null here, and the fingerprint service is a bare object, unlike
        /// Android's real managers.
        /// </summary>
        public Java.Lang.Object GetSystemService(string name) =>
            name == NotificationService ? new App.NotificationManager() : name == FingerprintService ? new Java.Lang.Object() : null;
    }
}
