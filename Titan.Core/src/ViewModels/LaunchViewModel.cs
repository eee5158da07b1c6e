/*
 * First screen of the app. As it appears, it asks the authentication service whether this version
 * is still supported. It goes to UpdateRequiredViewModel if that check throws
 * AppOutOfDateException; otherwise it goes to MainViewModel, even when the check fails for another
 * reason.
 */
using System;
using Acr.UserDialogs;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using Titan.Core.Interfaces;
using Titan.Core.Tools.Exceptions;
using Titan.Core.Tools.Messages;
using Xamarin.Essentials;

namespace Titan.Core.ViewModels
{
    public class LaunchViewModel : BaseViewModel
    {
        private readonly IAuthenticationService _authenticationService;

        /// <summary>
        /// Built from VersionTracking; version 1.2 with build 45 gives "v1.2(45)".
        /// </summary>
        public string AppVersion => $"v{VersionTracking.CurrentVersion}({VersionTracking.CurrentBuild})";
    

        public LaunchViewModel(IMvxNavigationService mvxNavigationService, IUserDialogs dialogs, IMvxMessenger messenger, IAuthenticationService authenticationService) : base(mvxNavigationService, dialogs, messenger)
        {
            _authenticationService = authenticationService;
        }

        public override async void ViewAppearing()
        {
            base.ViewAppearing();

            try
            {
                await _authenticationService.CheckNeedsUpdateAsync();
            }
            catch (AppOutOfDateException ex)
            {
                Console.WriteLine($"App is out of date: {ex.Message}..showing update required view");
                await NavigationService.Navigate<UpdateRequiredViewModel>();
                // Returning here skips the navigation to MainViewModel below.
                return;
            }
            catch (Exception ex)
            {
                Console.WriteLine($"App Version Check Failed: {ex.Message}...Silently proceedig to MainViewModel");
            }

            await NavigationService.Navigate<MainViewModel>();
        }

        /// <summary>
        /// Overridden as empty so that a lost connection during startup does not push
        /// NoInternetViewModel over the launch flow.
        /// </summary>
        protected override void OnConnectivityChanged(ConnectivityChangedMessage obj)
        {
            // Do Nothing 
        }
    }
}
