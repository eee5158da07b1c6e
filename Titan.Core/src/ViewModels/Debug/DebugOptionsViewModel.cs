/*
 * A debug screen that shows the app version, API environment, base URL and push token, and offers
 * commands to preview the maintenance and update-required screens. It also lets the user switch
 * the stored environment setting, after which the app closes. Each command is built on first
 * access and reused.
 */
using System.Threading.Tasks;
using Acr.UserDialogs;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Titan.Core.Helpers;
using Titan.Core.Interfaces;
using Xamarin.Essentials;

namespace Titan.Core.ViewModels.Debug
{
    public class DebugOptionsViewModel : BaseViewModel
    {
        private IMvxAsyncCommand _showMaintenenceViewCommand;

        public IMvxAsyncCommand ShowMaintenenceViewCommand
        {
            // Created lazily, so every binding shares one command instance.
            get => 
                _showMaintenenceViewCommand ?? 
                (_showMaintenenceViewCommand = new MvxAsyncCommand(GoToMaintenenceView));
        }

        private IMvxAsyncCommand _showForceUpdate;

        public IMvxAsyncCommand ShowForceUpdate
        {
            get =>
                _showForceUpdate ??
                (_showForceUpdate = new MvxAsyncCommand(GoToForceUpdate));
        }

        private IMvxAsyncCommand _closeCommand;

        public IMvxAsyncCommand CloseCommand
        {
            get =>
                _closeCommand ??
                (_closeCommand = new MvxAsyncCommand(() =>
                {
                    return NavigationService.Close(this);
                }));
        }

        private IMvxAsyncCommand _showEnvironmentSelectionCommand;

        public IMvxAsyncCommand ShowEnvironmentSelectionCommand
        {
            get =>
                _showEnvironmentSelectionCommand ??
                (_showEnvironmentSelectionCommand = new MvxAsyncCommand(NavigateEnvironmentList));
        }

        public string AppVersion => $"App Version: v{VersionTracking.CurrentVersion}({VersionTracking.CurrentBuild})";
        public string ApiEnvironment => $"API Environment: {AppConfig.Environment.EnvironmentName}";
        public string ApiUrl => $"{AppConfig.Environment.ApiBaseUrl}";
        /// <summary>
        /// Shows an empty string rather than null when no push token is stored.
        /// </summary>
        public string FCMToken => Settings.FCMToken ?? "";

        private readonly IPlatformService _platformService;

        public DebugOptionsViewModel(IMvxNavigationService mvxNavigationService, IUserDialogs dialogs, IMvxMessenger messenger, IPlatformService platformService) : base(mvxNavigationService, dialogs, messenger)
        {
            _platformService = platformService;
        }

        private async Task NavigateEnvironmentList()
        {
            // These names are written unchanged into Settings.Environment, so they must match
            // whatever reads that setting.
            string[] choices =
            {
                "FamilyMobileEnvironment", "DemoEnvironment", "TestEnvironment",
                "StagingEnvironment", "ProductionEnvironment", "FeatureEnvironment"
            };
            string selection = await Dialogs.ActionSheetAsync("Choose Environment", "Cancel", null, null, choices);
            // The cancel button's label is compared directly, so choosing Cancel leaves the
            // setting untouched.
            if (selection != "Cancel")
            {
                Settings.Environment = selection;
                Dialogs.Toast(new ToastConfig($"Environment set to: {selection}. App will close"));
                // The one-second pause gives the toast time to appear before the app exits.
                await Task.Delay(1000);
                _platformService.ExitApp();
            }
        }

        private Task GoToMaintenenceView()
        {
            return NavigationService.Navigate<MaintenanceViewModel>();
        }

        private Task GoToForceUpdate()
        {
            return NavigationService.Navigate<UpdateRequiredViewModel>();
        }
    }
}
