/*
 * Declares the app's Android activities. SplashActivity is the launcher: it copies notification
 * extras from its intent into shared settings, and a new notification that arrives while it runs
 * restarts the launch. The other screens are MvvmCross activities that each inflate one layout for
 * their view model, and several of them send the app home on back instead of navigating back.
 * MainActivity hosts a web view that the view model's ShowWebView shows or hides. It adds
 * swipe-to-refresh, passes stored notification targets into the page, creates a notification
 * channel, and handles taps on the password field's end icon.
 */
using Android.Content;
using Android.Content.PM;
using Android.OS;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using AApp = Android.App;
using Titan.Core.ViewModels;
using Titan.Core.Tools.Constants;
using Droid.Helpers;
using Titan.Core.ViewModels.Debug;

namespace Droid.Views
{
    /// <summary>
    /// NoHistory keeps the splash off the back stack, so back never returns to it.
    /// </summary>
    [AApp.Activity
    (
        Theme = "@style/SplashTheme",
        MainLauncher = true,
        NoHistory = true,
        Label = "Titan",
        ScreenOrientation = ScreenOrientation.Portrait
    )]
    public class SplashActivity : MvxSplashScreenAppCompatActivity
    {
        public SplashActivity() : base(Resource.Layout.SplashScreen) { }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            //We need to hook in here because on the splash screen the initializing of the services, so the push notification arrives.
            if (Intent.Extras != null)
            {
                // A missing key yields null. The stored path and district are consumed and reset
                // by MainActivity's notification handler while its web view is shown.
                Titan.Core.Helpers.Settings.LastNotificationPath = Intent.Extras.GetString(Constants.NotificationKeys.Page);
                Titan.Core.Helpers.Settings.LastNotificationDistrict = Intent.Extras.GetString(Constants.NotificationKeys.DistrictId);
                System.Console.WriteLine("New Intent, Push received? " + Titan.Core.Helpers.Settings.LastNotificationPath + ":" + Titan.Core.Helpers.Settings.LastNotificationDistrict);
            }
        }

        /// <summary>
        /// A notification tapped while the splash is already running restarts from the launcher so
        /// initialization runs again with the new intent and its extras.
        /// </summary>
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // Replacing Intent makes RestartApp copy this new notification's extras instead of the
            // ones the activity started with.
            Intent = intent;
            RestartApp();
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Passing 0, 0 turns off the transition animation as the splash is left.
            this.OverridePendingTransition(0, 0);
        }

        private void RestartApp()
        {
            // The launch intent targets the launcher activity, which is this splash again. With
            // ClearTop and the copied extras, the new instance stores the new notification in
            // OnCreate, and this instance finishes.
            Intent intent = PackageManager.GetLaunchIntentForPackage(PackageName);
            intent.AddFlags(ActivityFlags.ClearTop);
            if (Intent.Extras != null)
                intent.PutExtras(Intent.Extras);
            StartActivity(intent);
            this.Finish();
        }
    }

    /// <summary>
    /// Shows the same splash layout while LaunchViewModel runs. NoHistory keeps it off the back
    /// stack.
    /// </summary>
    [MvxActivityPresentation]
    [AApp.Activity
    (
        Theme = "@style/SplashTheme",
        NoHistory = true,
        Label = "Titan",
        ScreenOrientation = ScreenOrientation.Portrait
    )]
    public class LaunchActivity : BaseActivity<LaunchViewModel>
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.SplashScreen);
        }

        protected override void OnPause()
        {
            base.OnPause();
            this.OverridePendingTransition(0, 0);
        }
    }

    /// <summary>
    /// The screens below use MainTheme and keep the keyboard hidden at start. AdjustPan pans the
    /// window instead of resizing it when the keyboard opens.
    /// </summary>
    [MvxActivityPresentation]
    [AApp.Activity
    (
        Theme = "@style/MainTheme",
        WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustPan,
        ScreenOrientation = ScreenOrientation.Portrait
    )]
    public class ForgotPasswordActivity : BaseActivity<ForgotPasswordViewModel>
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ForgotPasswordActivity);
        }
    }

    [MvxActivityPresentation]
    [AApp.Activity
    (
        Theme = "@style/MainTheme",
        WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustPan,
        ScreenOrientation = ScreenOrientation.Portrait
    )]
    public class DebugActivity : BaseActivity<DebugOptionsViewModel>
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.DebugActivity);
        }
    }

    [MvxActivityPresentation]
    [AApp.Activity
    (
        Theme = "@style/MainTheme",
        WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustPan,
        ScreenOrientation = ScreenOrientation.Portrait
    )]
    public class UnavailableActivity : BaseActivity<UnavailableViewModel>
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ServiceNotAvailableActivity);
        }

        /// <summary>
        /// Back sends the app home instead of finishing, so the user cannot go back from this
        /// screen to an earlier one.
        /// </summary>
        public override void OnBackPressed()
        {
            this.DismissToBackground();
        }
    }

    [MvxActivityPresentation]
    [AApp.Activity
    (
        Label = "Main",
        Theme = "@style/MainTheme",
        ScreenOrientation = ScreenOrientation.Portrait,
        WindowSoftInputMode = SoftInput.StateHidden
    )]
    public class MainActivity : BaseActivity<MainViewModel>, Android.Support.V4.Widget.SwipeRefreshLayout.IOnRefreshListener, Android.Views.ViewTreeObserver.IOnScrollChangedListener, Android.Views.View.IOnTouchListener
    {
        /// <summary>
        /// Backing field for WebViewVisible. Every set, even with an unchanged value, runs
        /// UpdateWebView again.
        /// </summary>
        private bool _webViewVisible;

        private Android.Webkit.WebView _webView;
        private Android.Support.V4.Widget.SwipeRefreshLayout _swipeRefreshLayout;
        private MvvmCross.Plugin.Messenger.IMvxMessenger _messenger;
        private MvvmCross.Plugin.Messenger.MvxSubscriptionToken _notificationReceivedToken;
        private Android.Widget.EditText _editText;
        public bool WebViewVisible
        {
            get => _webViewVisible;

            set
            {
                _webViewVisible = value;
                UpdateWebView();
            }
        }

        private void UpdateWebView()
        {
            // When the view is hidden, the current page is replaced and no clients or scripting
            // are set up.
            if (!WebViewVisible)
            {
                _webView.LoadUrl("about: blank");
                return;
            }

            Android.Webkit.WebSettings webSettings = _webView.Settings;
            webSettings.JavaScriptEnabled = true;
            webSettings.DomStorageEnabled = true;

            // The web view client receives the view model's token and redirect URL. The JavaScript
            // interface gives the page the logout, review prompt and registration-end callbacks
            // under the object name Android.
            _webView.SetWebViewClient(new CustomWebViewClient(ViewModel.Token, ViewModel.RedirectUrl, _webView));
            _webView.SetWebChromeClient(new ChromeClient());
            _webView.AddJavascriptInterface(new CustomWebViewClient.WebClientJavascriptInterface(ViewModel.OnLogout, ViewModel.PromptReviewAsync, ViewModel.OnRegisterEndedOrCanceled), "Android");
            _webView.LoadUrl(ViewModel.RedirectUrl);
        }

        /// <summary>
        /// Notifications must use CHANNEL_ID to be posted to the channel that
        /// CreateNotificationChannel registers.
        /// </summary>
        internal static readonly string CHANNEL_ID = "my_notification_channel";
        internal static readonly int NOTIFICATION_ID = 100;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.MainActivity);

            // The channel is set up before any views are looked up, and only when Google Play
            // services report Success.
            CheckPlayServicesAvailableAndRegisterNotificationChannel();

            _webView = FindViewById<Android.Webkit.WebView>(Resource.Id.webView);
            _swipeRefreshLayout = FindViewById<Android.Support.V4.Widget.SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
            _swipeRefreshLayout.SetOnRefreshListener(this);

            // The binding is applied only after _webView is found, because the setter calls
            // UpdateWebView, which uses _webView.
            this.CreateBinding().For(v => v.WebViewVisible).To<MainViewModel>(vm => vm.ShowWebView).Apply();

            //Make sure we have the pending intents covered.
            _messenger = MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Plugin.Messenger.IMvxMessenger>();
            // Stored notification targets reach the page only while the web view is shown.
            // Otherwise they stay in settings for later.
            _notificationReceivedToken = _messenger.Subscribe<Titan.Core.Tools.Messages.NotificationReceivedMessage>(msg =>
            {
                if (WebViewVisible)
                {
                    var lastPath = Titan.Core.Helpers.Settings.LastNotificationPath;
                    var lastDistrict = Titan.Core.Helpers.Settings.LastNotificationDistrict;

                    // The settings are cleared before the script runs, so each stored notification
                    // opens at most once.
                    Titan.Core.Helpers.Settings.LastNotificationPath = string.Empty;
                    Titan.Core.Helpers.Settings.LastNotificationDistrict = string.Empty;

                    // EvaluateJavascript must run on the UI thread, and the handler may be called
                    // on another thread. Both values are escaped so a quote or backslash cannot
                    // end the JavaScript string literal.
                    RunOnUiThread(() => { _webView.EvaluateJavascript("window.openNotification('" + EscapeJavascriptString(lastPath) + "','" + EscapeJavascriptString(lastDistrict) + "');", null); });
                }
            });


            #region Biometric Eye with Touch Events
            _editText = FindViewById<Android.Widget.EditText>(Resource.Id.et_password);
            // Index 2 of the compound drawables is the right-hand drawable, the eye icon, which is
            // tinted gray here. The layout must give the field a right drawable.
            _editText.GetCompoundDrawables()[2].SetColorFilter(Resources.GetColor(Resource.Color.titanGray, Theme), Android.Graphics.PorterDuff.Mode.SrcAtop);
            _editText.SetOnTouchListener(this);
            #endregion
        }

        private static string EscapeJavascriptString(string value)
        {
            // Null becomes an empty string. Backslashes are doubled first so the backslashes that
            // later steps add are not doubled again. Example: a\'b becomes a\\'b, then a\\\'b.
            return (value ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        public void CheckPlayServicesAvailableAndRegisterNotificationChannel()
        {
            if (Android.Gms.Common.GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this) == Android.Gms.Common.ConnectionResult.Success)
            {
                CreateNotificationChannel();
            }
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Registered on every start so that OnScrollChanged can allow pull-to-refresh only at
            // the top of the page.
            _swipeRefreshLayout.ViewTreeObserver.AddOnScrollChangedListener(this);
        }

        private void CreateNotificationChannel()
        {
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.O)
            {
                // Notification channels are new in API 26 (and not a part of the
                // support library). There is no need to create a notification
                // channel on older versions of Android.
                return;
            }

            var channel = new Android.App.NotificationChannel(CHANNEL_ID, "Titan", Android.App.NotificationImportance.Default)
            {
                Description = "Titan FC Messages appear in this channel"
            };

            var notificationManager = (Android.App.NotificationManager)GetSystemService(Android.Content.Context.NotificationService);
            notificationManager.CreateNotificationChannel(channel);
        }

        public override void OnBackPressed()
        {
            // Back first hides the web view through ShowWebView, which the binding carries to
            // WebViewVisible. The app goes to the background only when the web view is already
            // hidden.
            if (ViewModel.ShowWebView)
            {
                ViewModel.ShowWebView = false;
                return;
            }

            this.DismissToBackground();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Unsubscribing stops the notification handler from using this activity's web view
            // after it is destroyed.
            _messenger.Unsubscribe<Titan.Core.Tools.Messages.NotificationReceivedMessage>(_notificationReceivedToken);
        }

        public void OnRefresh()
        {
            // The current URL is saved first because the web view setup that follows loads the
            // redirect URL. The final load returns to the page that was showing.
            string currentUrl = _webView.Url;
            _webView.LoadUrl("about: blank");

            Android.Webkit.WebSettings webSettings = _webView.Settings;
            webSettings.JavaScriptEnabled = true;
            webSettings.DomStorageEnabled = true;

            _webView.SetWebViewClient(new CustomWebViewClient(ViewModel.Token, ViewModel.RedirectUrl, _webView));
            _webView.SetWebChromeClient(new ChromeClient());
            _webView.AddJavascriptInterface(new CustomWebViewClient.WebClientJavascriptInterface(ViewModel.OnLogout, ViewModel.PromptReviewAsync, ViewModel.OnRegisterEndedOrCanceled), "Android");
            _webView.LoadUrl(ViewModel.RedirectUrl);

            _webView.LoadUrl(currentUrl);

            // The refresh spinner stops at once, not when the page has finished loading.
            _swipeRefreshLayout.Refreshing = false;
        }

        public void OnScrollChanged()
        {
            // Pull-to-refresh is enabled only when the web view is scrolled to the very top, so a
            // downward swipe inside a scrolled page scrolls the page instead.
            if (_webView.ScrollY == 0)
                _swipeRefreshLayout.Enabled = true;
            else
                _swipeRefreshLayout.Enabled = false;
        }

        #region Biometric Eye with Touch Events (When clicked attach user to biometric event)
        public bool OnTouch(Android.Views.View v, Android.Views.MotionEvent e)
        {
            // Only a finger lifted within one icon width of the field's right edge counts.
            // Example: with Right 1000 and an icon 80 wide, a lift at x 950 opens the prompt and a
            // lift at x 900 does not.
            if (e.Action == Android.Views.MotionEventActions.Up && e.RawX >= (_editText.Right - _editText.GetCompoundDrawables()[2].Bounds.Width()))
            {
                ViewModel.ShowBiometricPrompt.Execute();
                // Returning true consumes the event. Any other touch returns false and passes
                // through, so normal text editing keeps working.
                return true;
            }

            return false;
        }
        #endregion
    }

    [MvxActivityPresentation]
    [AApp.Activity
    (
        Theme = "@style/MainTheme",
        ScreenOrientation = ScreenOrientation.Portrait,
        WindowSoftInputMode = SoftInput.StateHidden
    )]
    public class UpdateRequiredActivity : BaseActivity<UpdateRequiredViewModel>
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.UpdateRequiredActivity);
        }

        /// <summary>
        /// Back goes home instead of finishing. Because the presenter starts this screen in a
        /// cleared task, there is no earlier screen to return to.
        /// </summary>
        public override void OnBackPressed()
        {
            this.DismissToBackground();
        }
    }
}
