/*
 * Customizes the fingerprint plugin's dialog fragment. The plugin builds the view first, and then
 * its background is replaced with a solid color drawable from the blackAlpha color resource.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Content;
using Plugin.Fingerprint.Dialog;


namespace Droid.Views.Fragments
{
    public class TitanFingerPrintDialog : FingerprintDialogFragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);
            view.Background = new ColorDrawable(new Color(ContextCompat.GetColor(Activity, Resource.Color.blackAlpha)));

            return view;
        }
    }
}
