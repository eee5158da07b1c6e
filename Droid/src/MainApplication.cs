/*
 * Application entry point that starts MvvmCross with Setup and the core App. In OnCreate it
 * initializes dialogs, current-activity tracking and Firebase, then registers two kinds of
 * observer. The per-activity callbacks keep CrossCurrentActivity pointing at the latest activity
 * that was created, started or resumed. Setup's top-activity provider and the fingerprint plugin
 * read that value. The process-wide lifecycle observer publishes foreground and background
 * messages through the MvvmCross messenger.
 */
using System;
using Acr.UserDialogs;
using Android.App;
using Android.Arch.Lifecycle;
using Android.OS;
using Android.Runtime;
using Droid.Helpers;
using Firebase;
using Java.Interop;
using MvvmCross;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Platforms.Android;
using MvvmCross.Plugin.Messenger;
using Plugin.CurrentActivity;
using Titan.Core.Tools.Messages;

namespace Droid
{
    [Application(AllowBackup=false)]
    public class MainApplication : MvxAppCompatApplication<Setup, Titan.Core.App>, Application.IActivityLifecycleCallbacks, ILifecycleObserver
    {
        public MainApplication(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        public override void OnCreate()
        {
            // The base call runs first so that the MvvmCross application setup happens before the
            // plugins are initialized.
            base.OnCreate();
            
            UserDialogs.Init(this);
            
            CrossCurrentActivity.Current.Init(this);
            FirebaseApp.InitializeApp(this);
            
            // Registers the process lifecycle observer, which triggers Started and Stopped for the
            // app as a whole rather than for each activity.
            ProcessLifecycleOwner.Get().Lifecycle.AddObserver(this);

            // Registers the per-activity callbacks that feed CrossCurrentActivity. They are
            // removed again in OnTerminate.
            RegisterActivityLifecycleCallbacks(this);
        }
        
        public override void OnTerminate()
        {
            base.OnTerminate();
            UnregisterActivityLifecycleCallbacks(this);
        }
        
        // Setting CurrentActivity to Null breaks everything for background and foreground messages, infinite transmit / receive loops occur etc.
        // Causes crashes
        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
            CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivityStarted(Activity activity)
        {
            CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivityResumed(Activity activity)
        {
            CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState) { }
        public void OnActivityPaused(Activity activity) { }
        public void OnActivityStopped(Activity activity) { }
        public void OnActivityDestroyed(Activity activity) { }
        
        [Lifecycle.Event.OnStop]
        [Export]
        public void Stopped()
        {
            Android.Util.Log.Info(nameof(MainApplication), "Application entered background state");
            // If the messenger cannot be resolved, the message is skipped instead of throwing.
            if (Mvx.IoCProvider.TryResolve(out IMvxMessenger messenger))
                messenger.Publish(new ApplicationBackgroundMessage(this));
        }
        
        [Lifecycle.Event.OnStart]
        [Export]
        public void Started()
        {
        	Android.Util.Log.Info(nameof(MainApplication), "Application entered foreground state");
            if (Mvx.IoCProvider.TryResolve(out IMvxMessenger messenger))
                messenger.Publish(new ApplicationForegroundMessage(this));
        }
    }
}
