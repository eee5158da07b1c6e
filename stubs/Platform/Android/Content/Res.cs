// Stand-in for Android.Content.Res.Resources: colors and identifiers from the app's shipped resources.
namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public Android.Graphics.Color GetColor(int id, Theme theme) => new Android.Graphics.Color(StandIn.AppResources.Color(id));
        public int GetIdentifier(string name, string defType, string defPackage) => StandIn.AppResources.Id(defType, name);

        public sealed class Theme : Java.Lang.Object
        {
            internal Theme()
            {
            }
        }
    }
}
