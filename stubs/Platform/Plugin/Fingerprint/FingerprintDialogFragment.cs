// Stand-in for Plugin.Fingerprint.Dialog.FingerprintDialogFragment: the plugin's Android dialog, whose view is a plain View.
using Android.OS;
using Android.Support.V4.App;
using Android.Views;

namespace Plugin.Fingerprint.Dialog
{
    public class FingerprintDialogFragment : DialogFragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => new View(Activity);
    }
}
