// Stand-in for Android.App.Activity (expanded by the Android stand-in).
namespace Android.App
{
    public class Activity : Android.Content.Context
    {
    }
}
