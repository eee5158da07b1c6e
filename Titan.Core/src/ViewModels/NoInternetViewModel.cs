/*
 * Shown while the device is offline. After setting its texts and image, it waits for connectivity
 * messages and closes itself once ConnectivityHelper reports a connection again.
 */
using System;
using Acr.UserDialogs;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using Titan.Core.Helpers;
using Titan.Core.Tools;
using Titan.Core.Tools.Constants;
using Titan.Core.Tools.Messages;
using Xamarin.Essentials;

namespace Titan.Core.ViewModels
{
    public class NoInternetViewModel : UnavailableViewModel
    {
        public NoInternetViewModel(IMvxNavigationService mvxNavigationService,
            IUserDialogs dialogs,
            IMvxMessenger messenger) : base(mvxNavigationService, dialogs, messenger)
        {
            Title = Strings.ConnectionError;
            Subtitle = Strings.ConnectionMessage;
            Image = Constants.Images.NoInternet;
        }

        /// <summary>
        /// Replaces the base reaction, which would push another no-internet screen when the
        /// connection is lost; here only a restored connection matters.
        /// </summary>
        protected override async void OnConnectivityChanged(ConnectivityChangedMessage obj)
        {
            if (ConnectivityHelper.IsConnected)
            {
                await NavigationService.Close(this);
            }
        }
    }
}
