// Stand-in for Xamarin.Essentials DeviceInfo and DeviceDisplay: an Android phone with a 1080x1920 screen.
namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        /// <summary>
        /// Every value here and in DisplayInfo is fixed, whereas Xamarin.Essentials reads them from
        /// the running device and its screen.
        /// </summary>
        public static DevicePlatform Platform => DevicePlatform.Android;
        public static DeviceIdiom Idiom => DeviceIdiom.Phone;
        public static DeviceType DeviceType => DeviceType.Physical;
        public static string Manufacturer => "Generic";
        public static string Model => "Android Phone";
        public static string Name => "My Phone";
    }

    public sealed class DevicePlatform
    {
        public static readonly DevicePlatform Android = new DevicePlatform("Android");
        public static readonly DevicePlatform iOS = new DevicePlatform("iOS");
        private readonly string _name;

        private DevicePlatform(string name)
        {
            _name = name;
        }

        public override string ToString() => _name;
    }

    public sealed class DeviceIdiom
    {
        public static readonly DeviceIdiom Phone = new DeviceIdiom();

        public override string ToString() => "Phone";
    }

    public enum DeviceType
    {
        Physical,
        Virtual
    }

    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo => new DisplayInfo();
    }

    public struct DisplayInfo
    {
        public double Height => 1920;
        public double Width => 1080;
    }
}
