// Stand-in for Android.App.Application (expanded by the Android stand-in).
namespace Android.App
{
    public class Application : Android.Content.Context
    {
    }
}
