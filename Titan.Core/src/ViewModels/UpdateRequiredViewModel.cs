/*
 * The screen shown when the server's minimum app version is newer than this build, reached through
 * GetFromApi or the debug menu. The constructor fills the inherited title, subtitle and image from
 * shared strings and constants, and the update command hands off to the platform service to open
 * the app store.
 */
using Acr.UserDialogs;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using Titan.Core.Interfaces;
using Titan.Core.Tools;
using Titan.Core.Tools.Constants;
using Titan.Core.Tools.Messages;

namespace Titan.Core.ViewModels
{
    public class UpdateRequiredViewModel : UnavailableViewModel
    {
        /// <summary>
        /// Starts as the localized "Update" text and can be replaced through the setter.
        /// </summary>
        private string _updateButtonText = Strings.Update;

        public string UpdateButtonText
        {
            get => _updateButtonText;
            set => SetProperty(ref _updateButtonText, value);
        }
        private IMvxCommand _updateCommand;

        public IMvxCommand UpdateCommand
        {
            get => _updateCommand ?? (_updateCommand = new MvxCommand(() =>
            {
                _platformService.OpenAppstore();
            }));
        }

        private readonly IPlatformService _platformService;

        public UpdateRequiredViewModel(IMvxNavigationService mvxNavigationService, IUserDialogs dialogs, IMvxMessenger messenger, IPlatformService platformService) : base(mvxNavigationService, dialogs, messenger)
        {
            _platformService = platformService;
            Title = Strings.NewVersionAvailable;
            Subtitle = Strings.NewVersionMessage;
            Image = Constants.Images.Maintenance;
        }

        /// <summary>
        /// Overrides the base class's connectivity handling with an empty body, so network changes
        /// trigger nothing while this screen is shown.
        /// </summary>
        protected override void OnConnectivityChanged(ConnectivityChangedMessage obj)
        {
        }
    }
}
