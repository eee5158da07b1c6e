/*
 * Sends the app to the background by starting the home screen with a main/home intent, without
 * finishing the calling activity.
 */
using Android.Content;
using Android.Support.V7.App;

namespace Droid.Helpers
{
    public static class Extensions
    {
        public static void DismissToBackground(this AppCompatActivity activity)
        {
            Intent intent = new Intent();
            intent.SetAction(Intent.ActionMain).AddCategory(Intent.CategoryHome);
            activity.StartActivity(intent);
        }
    }
}
