// Stand-in for Android.Content.Context (expanded by the Android stand-in).
namespace Android.Content
{
    public abstract class Context
    {
    }
}
