// Stand-in for the Android system under the app: its activity stack and process lifecycle, and the user's and the system's
// actions that the device shell drives (call on the main thread).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Arch.Lifecycle;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Firebase.Messaging;

namespace StandIn
{
    public static class AndroidSystem
    {
        private static readonly List<Activity> Stack = new List<Activity>();
        internal static readonly List<string> Dialogs = new List<string>();
        private static Application _app;
        private static int _started;
        private static bool _background;

        public static Activity Top => Stack.LastOrDefault();

        public static void StartApplication(Type applicationType)
        {
            // A new app process: nothing of an earlier one is left.
            Stack.Clear();
            Dialogs.Clear();
            (_started, _background) = (0, false);
            ProcessLifecycleOwner.Get().Lifecycle = new Lifecycle();
            Application.Context = _app = (Application)Activator.CreateInstance(applicationType, IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
            _app.OnCreate();
        }

        public static void Launch(IDictionary<string, string> extras = null)
        {
            _background = false;
            var intent = LaunchIntent().AddFlags(ActivityFlags.NewTask);
            foreach (var extra in extras ?? new Dictionary<string, string>())
                intent.PutExtra(extra.Key, extra.Value);
            StartActivity(intent);
        }

        public static void Back() => Top?.OnBackPressed();

        public static void Home()
        {
            _background = true;
            if (Top != null)
                Hide(Top, true);
        }

        public static void Open()
        {
            _background = false;
            if (Top == null)
                Launch();
            else
                Show(Top);
        }

        public static string Screen()
        {
            var top = Top;
            if (top == null || _background)
                return "[screen] home screen (the app is not shown)";
            var screen = new StringBuilder($"[screen] {top.GetType().Name}\n");
            foreach (var (view, depth) in Views(top.Content, 1).Where(v => v.View.IdName != null))
                screen.Append(new string(' ', depth * 2)).Append(Describe(view)).Append('\n');
            foreach (var dialog in Dialogs)
                screen.Append($"  dialog: {dialog}\n");
            return screen.ToString().TrimEnd('\n');
        }

        public static void Tap(string id) => Shown(id).PerformClick();
        public static void Hold(string id) => Shown(id).PerformLongClick();

        public static void TapEnd(string id)
        {
            var view = Shown(id);
            // Only an Up event at the view's right edge is sent, with no Down before it, unlike a
            // real Android touch, which delivers Down first. A listener that returns true keeps
            // the click from happening.
            if (view.TouchListener?.OnTouch(view, new MotionEvent(MotionEventActions.Up, view.Right)) != true)
                view.PerformClick();
        }

        /// <summary>
        /// The whole text is set in one step, so TextChanged and AfterTextChanged fire once per
        /// command, unlike typing on Android, where the watchers run for each character.
        /// </summary>
        public static void Type(string id, string text) =>
            ((Shown(id) as EditText) ?? throw new InvalidOperationException($"'{id}' is not an edit field")).Text = text;

        public static void DeliverNewToken(string token) => MessagingService().OnNewToken(token);
        public static void DeliverMessage(IDictionary<string, string> data) => MessagingService().OnMessageReceived(new RemoteMessage(data));

        public static void Js(string method, string arg = null)
        {
            foreach (var target in Web().Interfaces.Values)
            {
                var m = target.GetType().GetMethod(method);
                if (m?.GetCustomAttribute<JavascriptInterfaceAttribute>() == null)
                    continue;
                m.Invoke(target, m.GetParameters()
                    .Select(p => p.ParameterType == typeof(bool) ? (object)string.Equals(arg, "true", StringComparison.OrdinalIgnoreCase) : arg).ToArray());
                return;
            }
            throw new InvalidOperationException($"The page has no Android.{method}");
        }

        public static void JsAlert(string text)
        {
            var web = Web();
            Chrome(web).OnJsAlert(web, web.Url, text, new JsResult());
        }

        public static void JsConfirm(string text)
        {
            var web = Web();
            Chrome(web).OnJsConfirm(web, web.Url, text, new JsResult());
        }

        public static void Link(string url)
        {
            var web = Web();
            if (web.Client?.ShouldOverrideUrlLoading(web, url) != true)
                web.LoadUrl(url);
        }

        public static void Scroll(int y)
        {
            var web = Web();
            web.ScrollY = y;
            web.ViewTreeObserver.DispatchOnScrollChanged();
        }

        // A disabled SwipeRefreshLayout leaves the pull to the page, which only scrolls.
        public static void Pull()
        {
            var layout = Find<SwipeRefreshLayout>() ?? throw new InvalidOperationException("Nothing to pull on this screen");
            if (!layout.Enabled)
                return;
            layout.Refreshing = true;
            layout.Listener?.OnRefresh();
        }

        internal static Intent LaunchIntent() =>
            new Intent(_app, _app.GetType().Assembly.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true));

        /// <summary>
        /// Every start creates a new activity instance, and the only flags read are ClearTask and
        /// the NoHistory attribute. Android also applies launch modes and flags such as SingleTop,
        /// which can reuse an existing instance.
        /// </summary>
        internal static void StartActivity(Intent intent) => Later(() =>
        {
            if (intent.Component == null)
            {
                // An intent without a component is printed, not resolved, so no other app starts,
                // unlike Android, which delivers it to a matching app. A home intent only puts
                // this app in the background.
                Device.Print($"[device] opens {intent.Action} {intent.Data?.ToString() ?? string.Join(" ", intent.Categories)}");
                if (intent.Categories.Contains(Intent.CategoryHome))
                    Home();
                return;
            }
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            var under = Stack.AsEnumerable().Reverse().ToList();
            if (Top != null)
                Hide(Top, false);
            Stack.Add(activity);
            activity.Create();
            if (!_background)
                Show(activity);
            foreach (var below in under.Where(Stack.Contains))
            {
                if (intent.Flags.HasFlag(ActivityFlags.ClearTask) || below.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                    Destroy(below);
                else
                    Hide(below, true);
            }
        });

        internal static void Finish(Activity activity)
        {
            activity.IsFinishing = true;
            Later(() =>
            {
                if (!Stack.Contains(activity))
                    return;
                Hide(activity, false);
                if (activity == Top && Stack.Count > 1 && !_background)
                    Show(Stack[Stack.Count - 2]);
                Destroy(activity);
            });
        }

        // Like Android's looper: the activity changes an app asks for happen after the code asking returns.
        private static void Later(Action action)
        {
            if (Device.Main.Thread == null)
                action();
            else
                Device.Main.Run(action);
        }

        private static void Show(Activity activity)
        {
            if (!activity.Started)
            {
                activity.Started = true;
                activity.Start();
                // OnStart is raised when the first activity starts and OnStop as soon as the last
                // one stops. Android's ProcessLifecycleOwner waits a short delay before ON_STOP
                // and also dispatches ON_RESUME and ON_PAUSE, which are never raised here.
                if (_started++ == 0)
                    ProcessLifecycleOwner.Get().Lifecycle.Raise<Lifecycle.Event.OnStartAttribute>();
            }
            if (!activity.Resumed)
            {
                activity.Resumed = true;
                activity.Resume();
            }
        }

        private static void Hide(Activity activity, bool stop)
        {
            if (activity.Resumed)
            {
                activity.Resumed = false;
                activity.Pause();
            }
            if (stop && activity.Started)
            {
                activity.Started = false;
                activity.Stop();
                if (--_started == 0)
                    ProcessLifecycleOwner.Get().Lifecycle.Raise<Lifecycle.Event.OnStopAttribute>();
            }
        }

        private static void Destroy(Activity activity)
        {
            activity.IsFinishing = true;
            Hide(activity, true);
            Stack.Remove(activity);
            activity.IsDestroyed = true;
            activity.Destroy();
        }

        private static IEnumerable<(View View, int Depth)> Views(View view, int depth)
        {
            if (view == null)
                yield break;
            yield return (view, depth);
            if (view is ViewGroup group)
                for (var i = 0; i < group.ChildCount; i++)
                    foreach (var child in Views(group.GetChildAt(i), view.IdName == null ? depth : depth + 1))
                        yield return child;
        }

        private static string Describe(View view)
        {
            var line = new StringBuilder($"{view.IdName} {view.GetType().Name}");
            if (view is TextView text)
            {
                var password = view.Attributes.TryGetValue("inputType", out var type) && type.Contains("Password");
                line.Append($" \"{(password ? new string('*', text.Text.Length) : text.Text)}\"");
                if (text.Text.Length == 0 && !string.IsNullOrEmpty(text.Hint))
                    line.Append($" hint \"{text.Hint}\"");
            }
            if (view is ImageView image)
                line.Append($" image={image.ImageName}");
            if (view is WebView web)
                line.Append($" url={web.Url}");
            if (view.Visibility != ViewStates.Visible)
                line.Append($" ({view.Visibility.ToString().ToLowerInvariant()})");
            return line.ToString();
        }

        private static T Find<T>(Func<T, bool> match = null) where T : View =>
            Views(Top?.Content, 0).Select(v => v.View).OfType<T>().FirstOrDefault(v => match?.Invoke(v) ?? true);

        private static View Shown(string id)
        {
            var view = Find<View>(v => v.IdName == id) ?? throw new ArgumentException($"No view '{id}' on {Top?.GetType().Name ?? "the home screen"}");
            if (Dialogs.Count > 0)
                throw new InvalidOperationException($"The {Dialogs[0]} dialog covers the screen");
            for (var v = view; v != null; v = v.Parent)
                if (v.Visibility != ViewStates.Visible)
                    throw new InvalidOperationException($"'{id}' is not shown");
            return view;
        }

        private static WebView Web() => Find<WebView>() ?? throw new InvalidOperationException("No web view on this screen");

        private static WebChromeClient Chrome(WebView web) => web.ChromeClient ?? throw new InvalidOperationException("No page is open in the web view");

        private static FirebaseMessagingService MessagingService() =>
            (FirebaseMessagingService)Activator.CreateInstance(_app.GetType().Assembly.GetTypes().First(t => t.IsSubclassOf(typeof(FirebaseMessagingService))));
    }
}
