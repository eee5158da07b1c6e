// Stand-in for Xamarin.Essentials Clipboard: prints the text put on it.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Clipboard
    {
        public static Task SetTextAsync(string text)
        {
            StandIn.Device.Print($"[clipboard] {text}");
            return Task.CompletedTask;
        }
    }
}
