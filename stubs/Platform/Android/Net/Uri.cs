// Stand-in for Android.Net.Uri: a parsed URI string.
namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object
    {
        private readonly string _value;

        private Uri(string value)
        {
            _value = value;
        }

        /// <summary>
        /// Parse only stores the string. Nothing is parsed or checked.
        /// </summary>
        public static Uri Parse(string uriString) => new Uri(uriString);
        public override string ToString() => _value;
    }
}
