/*
 * Login screen that hands off to a web view once the user is authenticated. Users sign in with
 * email and password (DoLoginAsync) or with biometrics plus a cached refresh token
 * (DoFingerPrintLogin). Both paths store the returned Token, load the session data and then set
 * ShowWebView. Hiding the web view, on logout, at the end of registration or when the app goes to
 * the background, clears Token and the stored access token. A silent biometric sign-in is tried on
 * the first appearance and on each return to the foreground, and the BioAuthEnabled and
 * PromptBioAuth settings steer it.
 */
using System.Threading.Tasks;
using Acr.UserDialogs;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using Plugin.Fingerprint.Abstractions;
using Titan.Core.Helpers;
using Titan.Core.Interfaces;
using Titan.Core.Tools;
using Titan.Core.Tools.Messages;
using Titan.DTO;
using Xamarin.Essentials;

namespace Titan.Core.ViewModels
{
    public class MainViewModel : BaseViewModel, IEmailValidator
    {
        private IMvxAsyncCommand _loginCommand;
        private IMvxAsyncCommand _registerCommand;
        private IMvxAsyncCommand _forgotPasswordCommand;
        private IMvxAsyncCommand _showBiometricPrompt;
        private IMvxAsyncCommand _showDebugOptionsCommand;

        private string _email;
        private string _password;
        private bool _showWebView;
        /// <summary>
        /// The API base URL with "?native=true" appended. It is fixed when the view model is built,
        /// so a later change of AppConfig.Environment does not update it.
        /// </summary>
        public readonly string RedirectUrl;
        private readonly IPlatformService _platformService;
        private readonly IFeedbackService _feedbackService;
        private readonly IAuthenticationService _authService;
        private readonly IFingerprint _fingerprint;
        private readonly IMvxMessenger _messenger;
        /// <summary>
        /// Starts as true so that the automatic biometric attempt in ViewAppearing runs only once
        /// per instance.
        /// </summary>
        private bool _needsRefresh = true;

        public IMvxAsyncCommand LoginCommand
        {
            get { return _loginCommand ?? (_loginCommand = new MvxAsyncCommand(DoLoginAsync)); }
        }

        public IMvxAsyncCommand RegisterCommand
        {
            get
            {
                // Registration shows the web view without any token; OnRegisterEndedOrCanceled
                // hides it again.
                return _registerCommand ?? (_registerCommand = new MvxAsyncCommand(async () =>
                {
                    await ToggleWebView(true);
                }));
            }
        }

        public IMvxAsyncCommand ForgotPasswordCommand
        {
            get
            {
                return _forgotPasswordCommand ?? (_forgotPasswordCommand = new MvxAsyncCommand(NavigateForgotPassword));
            }
        }

        public IMvxAsyncCommand ShowBiometricPrompt
        {
            get
            {
                return _showBiometricPrompt ?? (_showBiometricPrompt = new MvxAsyncCommand(OnBioAuthButtonClicked));
            }
        }

        public IMvxAsyncCommand ShowDebugOptionsCommand
        {
            get
            {
                return _showDebugOptionsCommand ?? (_showDebugOptionsCommand = new MvxAsyncCommand(GoToDebugView));
            }
        }

        public string AppVersion => $"v{VersionTracking.CurrentVersion}({VersionTracking.CurrentBuild})";

        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }
        
        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        public bool ShowWebView
        {
            get => _showWebView;
            set => SetProperty(ref _showWebView, value);
        }
        
        public string EmailAddress { get => Strings.EmailAddress; }
        public string PasswordLabel { get => Strings.Password; }
        public string ForgotPassword { get => Strings.ForgotPassword; }
        public string Login { get => Strings.Login; }
        public string RegisterPrompt { get => Strings.DontHaveAnAccount; }
        public string Signup { get => Strings.SignupToday; }

        /// <summary>
        /// Set by either login path and cleared to null whenever the web view is hidden.
        /// </summary>
        public FamilyRefreshTokenResponseModel Token { get; private set; }

        public MainViewModel(IMvxNavigationService mvxNavigationService,
            IUserDialogs dialogs, 
            IMvxMessenger messenger,
            IAuthenticationService authService,
            IFingerprint fingerprint,
            IPlatformService platformService,
            IFeedbackService feedbackService
            ) : base(mvxNavigationService, dialogs, messenger)
        {
            _authService = authService;
            _fingerprint = fingerprint;
            _platformService = platformService;
            RedirectUrl = AppConfig.Environment.ApiBaseUrl.ToString() + "?native=true";
            _messenger = messenger;
            _feedbackService = feedbackService;
        }

        public override async void ViewAppearing()
        {
            base.ViewAppearing();

            // When offline, the no-internet screen is pushed and _needsRefresh stays true, so the
            // biometric attempt is made on the next appearance.
            if(!ConnectivityHelper.IsConnected)
            {
                await NavigationService.Navigate<NoInternetViewModel>();
                return;
            }

            if(_needsRefresh)
            {
                _needsRefresh = false;

                await Task.Delay(500); // try resolve bug in android where WebView overlay shows blank for a second if biometric prompt shows automatically
                await AttemptBioLoginAsync();
            }
        }

        /// <summary>
        /// Handles the manual biometric button. Unlike AttemptBioLoginAsync it ignores
        /// BioAuthEnabled. With no cached token it shows a platform-specific explanation and sets
        /// PromptBioAuth, so that the next password login offers to turn biometrics on.
        /// </summary>
        private async Task OnBioAuthButtonClicked()
        {
            var refreshToken = await _authService.GetCachedRefreshTokenAsync();
            
            if(refreshToken == null)
            {
                string title;
                string msg;
                if(DeviceInfo.Platform == DevicePlatform.Android)
                {
                    title = Strings.AndroidMissingBiometricPromptTitle;
                    msg = Strings.AndroidMissingBiometricPrompt;
                }
                else
                {
                    title = Strings.IosMissingBiometricPromptTitle;
                    msg = Strings.IosMissingBiometricPrompt;
                }
                await Dialogs.AlertAsync(new AlertConfig() { Title = title, Message = msg });
                Settings.PromptBioAuth = true;
                return;
            }

            await DoFingerPrintLogin(refreshToken);
        }

        /// <summary>
        /// The silent path returns without any message when the device is offline, when biometrics
        /// are off in settings, or when no refresh token is cached.
        /// </summary>
        private async Task AttemptBioLoginAsync()
        {
            if (!ConnectivityHelper.IsConnected)
			{
                return;
            }

            if (!Settings.BioAuthEnabled)
            {
                return;
            }

            var refreshToken = await _authService.GetCachedRefreshTokenAsync();

            if (refreshToken == null)
            {
                return;
            }

            await DoFingerPrintLogin(refreshToken);
        }

        /// <summary>
        /// Needs an available sensor, or it shows an alert, and a successful scan, or it returns
        /// quietly. Only then is the cached refresh token exchanged for a new token, with the FCM
        /// token sent as the device id.
        /// </summary>
        private async Task DoFingerPrintLogin(FamilyRefreshTokenResponseModel currentToken)
        {
            var status = await _fingerprint.GetAvailabilityAsync();
            if(status != FingerprintAvailability.Available)
            {
                await Dialogs.AlertAsync(new AlertConfig().SetMessage(Strings.BiometricNotSupported));
                return;
            }

            var conf = new AuthenticationRequestConfiguration(Strings.AuthenticatePrompt)
            {
                CancelTitle = Strings.Cancel
            };

            var authResult = await _fingerprint.AuthenticateAsync(conf);

            if (!authResult.Authenticated)
            {
                return;
            }

            await this.GetFromApi(async () =>
            {
                Token = await _authService.RefreshTokenAsync(new FamilyRefreshTokenRequestModel()
                {
                    RefreshToken = currentToken.RefreshToken,
                    DeviceId = Settings.FCMToken
                });

                // The web view is shown only after both the refresh and the session load return.
                await _authService.GetUserSessionDataAsync();
                await ToggleWebView(true);
            });
        }

        private Task DoLoginAsync()
        {
            // Two checks run before any network call: the email first, then a blank password, and
            // each failure is answered with an alert.
            if (!this.HasValidEmail())
            {
                return Dialogs.AlertAsync(new AlertConfig() { Title = Strings.Error, Message = Strings.EmailInvalid });
            }

            if(string.IsNullOrWhiteSpace(Password))
            {
                return Dialogs.AlertAsync(new AlertConfig() { Title = Strings.PasswordRequired, Message = Strings.EnterPassword });
            }

            return this.GetFromApi(async () =>
            {
                var request = new FamilyAuthenticateRequestModel()
                {
                    Username = Email,
                    Password = Password.Trim(),
                    DeviceId = Settings.FCMToken
                };

                Token = await _authService.LoginAsync(request);
                // The password field is emptied right after a successful login.
                Password = string.Empty;
                await _authService.GetUserSessionDataAsync();
                // Turned off here, before the follow-up prompts below, which wait on user input.
                IsBusy = false;

                if(Settings.PromptBioAuth)
                {
                    await PromptEnableBioAuthentication();
                }

                // Clear user data if biometric auth not enabled
                if (!Settings.BioAuthEnabled)
                {
                    await _authService.ClearUserDataAsync();
                }

                await ToggleWebView(true);
            });
        }

        /// <summary>
        /// Sets BioAuthEnabled in one of three ways: false without a usable sensor, the user's yes
        /// or no on Android, and the result of a real scan on other platforms. PromptBioAuth is
        /// cleared in every case, so the offer is made only once until something sets the flag
        /// again.
        /// </summary>
        private async Task PromptEnableBioAuthentication()
        {
            var status = await _fingerprint.GetAvailabilityAsync();

            // Disable BioAuth if not available
            if (status != FingerprintAvailability.Available)
            {
                Settings.BioAuthEnabled = false;
            }
            // Handle android dialog prompt
            else if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                Settings.BioAuthEnabled = await Dialogs.ConfirmAsync(
                    Strings.AndroidBiometricPrompt,
                        Strings.AndroidBiometricPromptTitle);
            }
            // Fallback to fingerprint prompt
            else
            {
                var conf = new AuthenticationRequestConfiguration(Strings.AuthenticatePrompt)
                {
                    CancelTitle = Strings.Cancel
                };

                var authResult = await _fingerprint.AuthenticateAsync(conf);
                Settings.BioAuthEnabled = authResult.Authenticated;
            }

            Settings.PromptBioAuth = false;
        }

        /// <summary>
        /// Hides the web view, which also clears Token and the stored access token.
        /// </summary>
        public void OnLogout(bool wasIdleTimeout)
        {
            ToggleWebView(false);
        }


        public void OnRegisterEndedOrCanceled()
        {
            ToggleWebView(false);
        }

        /// <summary>
        /// Waits 500 ms, then retries the silent biometric login, so coming back to the app can
        /// sign the user straight in again.
        /// </summary>
        public override async Task OnApplicationForegrounded()
        {
            await Task.Delay(500); // Android lifecycle order bug
            await AttemptBioLoginAsync();
        }

        public override Task OnApplicationBackgrounded()
        {
            // Backgrounding always hides the web view and drops the tokens.
            return ToggleWebView(false);
        }

        /// <summary>
        /// Showing the web view leaves the tokens alone; hiding it clears Token first and then the
        /// stored access token.
        /// </summary>
        private async Task ToggleWebView(bool show)
        {
            ShowWebView = show;

            if(!show)
            {
                Token = null;
                await _authService.ClearAccessTokenAsync();
            }
        }

        private Task NavigateForgotPassword()
        {
            return NavigationService.Navigate<ForgotPasswordViewModel>();
        }

        private Task GoToDebugView()
        {
            return NavigationService.Navigate<Debug.DebugOptionsViewModel>();
        }

        /// <summary>
        /// Counts calls and asks for a review on the fourth. Starting from 0, the first three calls
        /// only raise the counter to 3, and the call that finds 3 shows the dialog. Whatever the
        /// answer, ShouldPromptReview is turned off and the counter is reset to 0. Yes hands off to
        /// the platform review. No opens a free-text feedback box, and its text is sent through the
        /// feedback service only if the user confirms.
        /// </summary>
        public async Task PromptReviewAsync()
        {
            if(!Settings.ShouldPromptReview)
            {
                return;
            }

            if(Settings.CompletedTransactionsSinceLastReview < 3)//Only prompt user to review after 3 transactions
            {
                Settings.CompletedTransactionsSinceLastReview++;
                return;
            }

            var doReview = await Dialogs.ConfirmAsync(new ConfirmConfig()
            {
                Title = Strings.Titan,
                Message = Strings.ReviewMessage,
                OkText = Strings.Yes,
                CancelText = Strings.No,
            });

            Settings.ShouldPromptReview = false; // only prompt once
            Settings.CompletedTransactionsSinceLastReview = 0;

            if (doReview)
            {
                _platformService.PromptReview();                             
            }
            else
            {
                var feedbackPrompt = await Dialogs.PromptAsync(new PromptConfig()
                {
                    Title = Strings.Titan,
                    Message = Strings.PromptMessage,
                    OkText = Strings.Submit,
                });

                if(!feedbackPrompt.Ok)
                {
                    return;
                }

                await this.GetFromApi(() => _feedbackService.SendFeedbackAsync(feedbackPrompt.Value));
            }
        }
    }
}
