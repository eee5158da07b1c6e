/*
 * Presents MvvmCross views on Android and passes app background and foreground messages on to the
 * current screen's view model. A background message records the view model of the current
 * BaseActivity if it implements IAppLifecycleObserver and opts in, then notifies it. The next
 * foreground message notifies that same recorded observer and clears it, so each background call
 * is followed by at most one foreground call. Nothing is relayed until
 * ConfigureApplicationLifecycleCallbacks has subscribed to the messenger.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.Content;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Titan.Core.Interfaces;
using Titan.Core.ViewModels;
using Titan.Core.Tools.Messages;
using Droid.Views;

namespace Droid.Presenters
{
    public class MainPresenter : MvxAppCompatViewPresenter
    {
        /// <summary>
        /// The tokens are kept for the presenter's lifetime because the MvvmCross messenger
        /// subscribes with weak references by default, and dropping a token can end its
        /// subscription.
        /// </summary>
        private MvxSubscriptionToken _foregroundToken;
        private MvxSubscriptionToken _backgroundToken;
        private IAppLifecycleObserver _pendingObserver;

        public MainPresenter(IEnumerable<Assembly> androidViewAssemblies) : base(androidViewAssemblies)
        {
        }

        public void ConfigureApplicationLifecycleCallbacks(IMvxMessenger messenger)
        {
            _foregroundToken = messenger.Subscribe<ApplicationForegroundMessage>(OnApplicationForegroundMessage);
            _backgroundToken = messenger.Subscribe<ApplicationBackgroundMessage>(OnApplicationBackgroundMessage);
        }

        private void OnApplicationBackgroundMessage(ApplicationBackgroundMessage obj)
        {
            if (CurrentActivity is BaseActivity activity && activity.ViewModel is IAppLifecycleObserver observer && observer.ShouldRaiseAppLifecycleCallbacks)
            {
                // A later background message before any foreground message replaces the pending
                // observer, and only the newest one is called back.
                _pendingObserver = observer;
                _pendingObserver.OnApplicationBackgrounded();
            }
        }

        private void OnApplicationForegroundMessage(ApplicationForegroundMessage obj)
        {
            // The opt-in flag is checked again because it may have changed while the app was in
            // the background. If it is now false, the observer stays pending for a later
            // foreground message.
            if (_pendingObserver != null && _pendingObserver.ShouldRaiseAppLifecycleCallbacks)
            {
                _pendingObserver.OnApplicationForegrounded();
                _pendingObserver = null;
            }
        }

        // This is needed to improve the behavior when we are redirected to the UpdateRequired page.
        // With MvvmCross and the defined platform generics when we redirect to the other activity the current one is "frozen" behind and keeps all the screen state.
        // This prevents this.
        protected override Intent CreateIntentForRequest(MvxViewModelRequest request)
        {
            var intent = base.CreateIntentForRequest(request);
            if (request.ViewModelType == typeof(UpdateRequiredViewModel))
            {
                // Source https://developer.android.com/reference/android/content/Intent#FLAG_ACTIVITY_CLEAR_TASK
                intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.ClearTask | ActivityFlags.NewTask);
            }

            return intent;
        }
    }
}
