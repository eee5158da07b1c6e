/*
 * Base view model that holds navigation, dialogs and the messenger, a busy flag and the app
 * lifecycle hooks. It listens for connectivity changes only while its view is shown: it subscribes
 * once the view has appeared and unsubscribes as the view disappears. The default reaction to a
 * lost connection pushes NoInternetViewModel. Subclasses can override that reaction and the
 * foreground and background hooks.
 */
using System;
using Acr.UserDialogs;
using System.Threading.Tasks;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Titan.Core.Interfaces;
using MvvmCross.Plugin.Messenger;
using Titan.Core.Tools.Messages;
using Titan.Core.Helpers;

namespace Titan.Core.ViewModels
{
    public abstract class BaseViewModel : MvxViewModel ,IAppLifecycleObserver
    {
        private bool _isBusy;
        private MvxSubscriptionToken _noInternetToken;

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public IMvxNavigationService NavigationService { get; }
        public IUserDialogs Dialogs { get; }
        protected IMvxMessenger messenger { get; }
        /// <summary>
        /// Set to true when the view starts appearing; this class never sets it back to false.
        /// </summary>
        public bool ShouldRaiseAppLifecycleCallbacks { get; set; }

        public BaseViewModel(IMvxNavigationService navigationService, IUserDialogs dialogs, IMvxMessenger messenger)
        {
            Dialogs = dialogs;
            this.messenger = messenger;
            NavigationService = navigationService;
        }

        public override void ViewAppearing()
        {
            base.ViewAppearing();
            ShouldRaiseAppLifecycleCallbacks = true;
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            // A new subscription is made on each appearance, and ViewDisappearing releases it.
            _noInternetToken = messenger.Subscribe<ConnectivityChangedMessage>(OnConnectivityChanged);
        }

        public override void ViewDisappearing()
        {
            base.ViewDisappearing();

            if(_noInternetToken != null)
            {
                messenger.Unsubscribe<ConnectivityChangedMessage>(_noInternetToken);
                _noInternetToken?.Dispose();
            }
        }

        public virtual Task OnApplicationForegrounded()
        {
            return Task.CompletedTask;
        }

        public virtual Task OnApplicationBackgrounded()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Reads the current state from ConnectivityHelper rather than from the message.
        /// </summary>
        protected virtual async void OnConnectivityChanged(ConnectivityChangedMessage obj)
        {
            if(!ConnectivityHelper.IsConnected)
            {
                await NavigationService.Navigate<NoInternetViewModel>();
            }
        }
    }
}
