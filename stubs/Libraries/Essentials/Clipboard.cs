// Stand-in for Xamarin.Essentials Clipboard: keeps the text and prints it.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Clipboard
    {
        private static string _text;

        public static Task SetTextAsync(string text)
        {
            _text = text;
            StandIn.Device.Print($"[clipboard] {text}");
            return Task.CompletedTask;
        }

        public static Task<string> GetTextAsync() => Task.FromResult(_text);
    }
}
