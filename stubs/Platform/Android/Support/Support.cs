// Stand-in for the Android support libraries (v4 fragments, ContextCompat, SwipeRefreshLayout; v7 AppCompatActivity).
using Android.Arch.Lifecycle;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
    public class FragmentManager : Java.Lang.Object
    {
        /// <summary>
        /// These values are fixed here: the back stack is always empty and popping always fails,
        /// unlike Android's fragment manager.
        /// </summary>
        public int BackStackEntryCount => 0;
        public bool PopBackStackImmediate() => false;
    }

    public class Fragment : Java.Lang.Object
    {
        public Android.App.Activity Activity { get; set; }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
    }

    public class DialogFragment : Fragment
    {
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static int GetColor(Context context, int id) => StandIn.AppResources.Color(id);
    }
}

namespace Android.Support.V4.Widget
{
    public class SwipeRefreshLayout : ViewGroup
    {
        internal IOnRefreshListener Listener;

        public bool Refreshing { get; set; }
        public void SetOnRefreshListener(IOnRefreshListener listener) => Listener = listener;

        public interface IOnRefreshListener
        {
            void OnRefresh();
        }
    }
}

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Android.App.Activity
    {
        public V4.App.FragmentManager SupportFragmentManager { get; } = new V4.App.FragmentManager();
        public Lifecycle Lifecycle { get; } = new Lifecycle();

        protected override void OnStart()
        {
            base.OnStart();
            Lifecycle.Raise<Lifecycle.Event.OnStartAttribute>();
        }

        protected override void OnStop()
        {
            base.OnStop();
            Lifecycle.Raise<Lifecycle.Event.OnStopAttribute>();
        }
    }
}
