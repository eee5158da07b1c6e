// Stand-in for Android.App.Activity: a screen the device's activity stack drives through its lifecycle.
using System;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Activity : Context
    {
        internal bool Started;
        internal bool Resumed;

        public Intent Intent { get; set; }
        public bool IsFinishing { get; internal set; }
        public bool IsDestroyed { get; internal set; }
        public string Title { get; set; }
        public LayoutInflater LayoutInflater { get; } = new LayoutInflater();
        internal View Content { get; private set; }

        protected virtual void OnCreate(Bundle savedInstanceState) => Each(c => c.OnActivityCreated(this, savedInstanceState));
        protected virtual void OnStart() => Each(c => c.OnActivityStarted(this));
        protected virtual void OnResume() => Each(c => c.OnActivityResumed(this));
        protected virtual void OnPause() => Each(c => c.OnActivityPaused(this));
        protected virtual void OnStop() => Each(c => c.OnActivityStopped(this));
        protected virtual void OnDestroy() => Each(c => c.OnActivityDestroyed(this));

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        public virtual void OnBackPressed() => Finish();
        public void Finish() => StandIn.AndroidSystem.Finish(this);
        public virtual void SetContentView(int layoutResID) => SetContentView(LayoutInflater.Inflate(layoutResID, null));
        public virtual void SetContentView(View view) => Content = view;
        public T FindViewById<T>(int id) where T : View => Content?.FindViewById<T>(id);

        /// <summary>
        /// This does nothing here. On Android it sets the enter and exit animations of the
        /// transition.
        /// </summary>
        public void OverridePendingTransition(int enterAnim, int exitAnim)
        {
        }

        public void RunOnUiThread(Action action) => StandIn.Device.Main.Execute(action);

        /// <summary>
        /// Create always passes a null saved state here, so OnCreate never gets a restored Bundle,
        /// unlike Android after a recreation.
        /// </summary>
        internal void Create() => OnCreate(null);
        internal void Start() => OnStart();
        internal void Resume() => OnResume();
        internal void Pause() => OnPause();
        internal void Stop() => OnStop();
        internal void Destroy() => OnDestroy();

        private static void Each(Action<Application.IActivityLifecycleCallbacks> call)
        {
            if (Application.Context is Application app)
                foreach (var callbacks in app.Callbacks.ToArray())
                    call(callbacks);
        }
    }
}
