/*
 * Screen for requesting a password reset by email. ResetCommand validates Email through the
 * IEmailValidator extension, then, inside GetFromApi, asks the authentication service to send the
 * reset, shows a success alert and closes the screen. The screen also exposes the stored FCM token
 * with a copy-to-clipboard command, along with localized labels for the view.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using Titan.Core.Helpers;
using Titan.Core.Interfaces;
using Titan.Core.Tools;
using Titan.DTO;
using Xamarin.Essentials;

namespace Titan.Core.ViewModels
{
	public class ForgotPasswordViewModel : BaseViewModel, IEmailValidator
	{
		private IMvxAsyncCommand _cancelCommand;
		private IMvxAsyncCommand _resetCommand;
		private IMvxAsyncCommand _copyCommand;
		private string _email;

		private readonly IAuthenticationService _authService;

		public IMvxAsyncCommand CancelCommand
		{
			get
			{
				// Each command is created on first access and the same instance is returned
				// afterwards.
				return _cancelCommand ?? (_cancelCommand = new MvxAsyncCommand(CloseAsync));
			}
		}

		public IMvxAsyncCommand ResetCommand
		{
			get
			{
				return _resetCommand ?? (_resetCommand = new MvxAsyncCommand(DoResetPasswordAsync));
			}
		}

		public IMvxAsyncCommand CopyCommand
		{
			get
			{
				return _copyCommand ?? (_copyCommand = new MvxAsyncCommand(DoCopyAsync));
			}
		}

		public string Email
		{
			get => _email;
			set => SetProperty(ref _email, value);
		}

		public string Token => Settings.FCMToken;

		public string EmailAddress { get => Strings.EmailAddress; }
		public string ForgotPasswordPrompt { get => Strings.ForgotPasswordPrompt; }
		public string ForgotYourPassword { get => Strings.ForgotYourPassword; }
		public string ResetPassword { get => Strings.ResetPassword; }
		public string Cancel { get => Strings.Cancel; }

		public ForgotPasswordViewModel(IMvxNavigationService mvxNavigationService, 
			IUserDialogs dialogs, 
			IMvxMessenger messenger, 
			IAuthenticationService authService) : base(mvxNavigationService, dialogs, messenger)
		{
			_authService = authService;
		}

		public Task CloseAsync()
		{
			return NavigationService.Close(this);
		}

		public Task DoCopyAsync()
		{
			// The toast is shown before the clipboard write has finished.
			Dialogs.Toast("Copied to clipboard");
			return Clipboard.SetTextAsync(Settings.FCMToken);
		}

		public Task DoResetPasswordAsync()
		{
			// An invalid email returns the alert task without calling the API.
			if (!this.HasValidEmail())
			{
				return Dialogs.AlertAsync(new AlertConfig() { Title = Strings.Error, Message = Strings.EmailInvalid });
			}

			return this.GetFromApi(async () =>
			{
				// The success alert and the close run only after the reset request returns without
				// throwing.
				await _authService.RequestPasswordResetAsync(new CreatePasswordResetRequestModel() { Email = Email});
                await Dialogs.AlertAsync(Strings.ResetPasswordSuccess, Strings.Success);
				await CloseAsync();
			});
		}
    }
}
