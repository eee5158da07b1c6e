/*
 * Abstract base for full-screen "unavailable" views such as the update-required screen. Subclasses
 * set the bindable Title, Subtitle and Image, and SetProperty raises change notifications only
 * when a value actually changes.
 */
using Acr.UserDialogs;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;

namespace Titan.Core.ViewModels
{
    public abstract class UnavailableViewModel : BaseViewModel
    {
        private string _title;
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        private string _subtitle;
        public string Subtitle
        {
            get => _subtitle;
            set => SetProperty(ref _subtitle, value);
        }
        /// <summary>
        /// A name or path for the image the view displays, taken from the Constants.Images values.
        /// </summary>
        private string _image;
        public string Image
        {
            get => _image;
            set => SetProperty(ref _image, value);
        }

        public UnavailableViewModel(IMvxNavigationService mvxNavigationService, IUserDialogs dialogs, IMvxMessenger messenger) : base(mvxNavigationService, dialogs, messenger)
        {
        }
    }
}
