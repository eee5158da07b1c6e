// Stand-in for Android.App.Dialog: shown and dismissed on the device output, named by its layout.
using Android.Content;

namespace Android.App
{
    public class Dialog : Java.Lang.Object
    {
        private string _layout;

        public Dialog(Context context, int themeResId)
        {
        }

        public void SetContentView(int layoutResID) => _layout = StandIn.AppResources.Name(layoutResID);

        /// <summary>
        /// The flag is ignored here. On Android it decides whether back dismisses the dialog.
        /// </summary>
        public void SetCancelable(bool flag)
        {
        }

        public void Show()
        {
            StandIn.AndroidSystem.Dialogs.Add(_layout);
            StandIn.Device.Print($"[dialog] {_layout} shown");
        }

        public void Dismiss()
        {
            StandIn.AndroidSystem.Dialogs.Remove(_layout);
            StandIn.Device.Print($"[dialog] {_layout} dismissed");
        }
    }
}
