// Stand-in for the Android.App manifest attributes ([Activity], [Application], [Service], [IntentFilter]).
using System;
using Android.Content.PM;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Theme { get; set; }
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public bool AllowBackup { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class IntentFilterAttribute : Attribute
    {
        /// <summary>
        /// The actions argument is dropped here, while Xamarin.Android's attribute keeps it for the
        /// generated manifest.
        /// </summary>
        public IntentFilterAttribute(string[] actions)
        {
        }
    }
}
