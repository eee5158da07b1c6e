// Stand-in for Plugin.CurrentActivity: holds the activity the app's lifecycle callbacks set.
namespace Plugin.CurrentActivity
{
    public static class CrossCurrentActivity
    {
        public static CurrentActivityImplementation Current { get; } = new CurrentActivityImplementation();
    }

    public class CurrentActivityImplementation
    {
        public Android.App.Activity Activity { get; set; }

        public void Init(Android.App.Application application) { }
    }
}
