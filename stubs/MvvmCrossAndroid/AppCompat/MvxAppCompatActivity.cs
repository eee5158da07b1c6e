// Stand-in for MvvmCross.Droid.Support.V7.AppCompat's activities: the view model from the intent's request, its lifecycle,
// the layout's MvxBind bindings, and the splash screen that runs the setup and the app start once (a later splash closes,
// and the activity under it comes back).
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Support.V7.App;
using MvvmCross.Binding;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.ViewModels;

namespace MvvmCross.Droid.Support.V7.AppCompat
{
    public abstract class MvxAppCompatActivity : AppCompatActivity, IMvxBindingContextOwner
    {
        internal const string RequestKey = "MvxLaunchData";
        internal static readonly List<MvxAppCompatActivity> Live = new List<MvxAppCompatActivity>();

        public MvxTaskBasedBindingContext BindingContext { get; } = new MvxTaskBasedBindingContext();

        public IMvxViewModel ViewModel
        {
            get => (IMvxViewModel)BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            Live.Add(this);
            var request = Intent?.Extras?.GetString(RequestKey);
            if (ViewModel == null && request != null)
            {
                var viewModel = (IMvxViewModel)Mvx.IoCProvider.IoCConstruct(Type.GetType(request));
                viewModel.Prepare();
                viewModel.Initialize();
                ViewModel = viewModel;
            }
            ViewModel?.ViewCreated();
        }

        protected override void OnStart()
        {
            base.OnStart();
            ViewModel?.ViewAppearing();
        }

        protected override void OnResume()
        {
            base.OnResume();
            ViewModel?.ViewAppeared();
        }

        protected override void OnPause()
        {
            base.OnPause();
            ViewModel?.ViewDisappearing();
        }

        protected override void OnStop()
        {
            base.OnStop();
            ViewModel?.ViewDisappeared();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            ViewModel?.ViewDestroyed(IsFinishing);
            BindingContext.Dispose();
            Live.Remove(this);
        }

        public override void SetContentView(int layoutResID)
        {
            var view = LayoutInflater.Inflate(layoutResID, null);
            MvxLayoutBinder.Bind(this, view);
            SetContentView(view);
        }
    }

    public abstract class MvxSplashScreenAppCompatActivity : MvxAppCompatActivity
    {
        private readonly int _resourceId;
        private bool _started;

        protected MvxSplashScreenAppCompatActivity(int resourceId)
        {
            _resourceId = resourceId;
        }

        protected override void OnCreate(Bundle bundle)
        {
            // Setup runs synchronously before the activity is created; MvvmCross's splash screen
            // runs setup in the background and starts the app once it finishes.
            MvxAndroidSetup.Instance.EnsureInitialized();
            base.OnCreate(bundle);
            SetContentView(_resourceId);
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (_started)
                return;
            _started = true;
            var appStart = MvxAndroidSetup.Instance.App.AppStart;
            if (appStart.IsStarted)
                Finish();
            else
                StartApp(appStart);
        }

        private async void StartApp(IMvxAppStart appStart) => await appStart.StartAsync();
    }
}
