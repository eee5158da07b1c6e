/*
 * Maintenance screen that polls the backend while it is shown. A one-shot 30-second timer is
 * started when the view appears or the app returns to the foreground, and it runs the version and
 * maintenance checks. When both checks pass, the screen signs the user in again silently and
 * closes itself. A MaintenanceException rearms the timer for another check, while any other
 * failure leaves the timer stopped. Losing connectivity also dismisses the screen and opens the
 * no-internet view.
 */
using System;
using System.Threading.Tasks;
using System.Timers;
using Acr.UserDialogs;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using Titan.Core.Helpers;
using Titan.Core.Interfaces;
using Titan.Core.Tools;
using Titan.Core.Tools.Constants;
using Titan.Core.Tools.Exceptions;
using Titan.Core.Tools.Messages;
using Titan.DTO;
using Xamarin.Essentials;

namespace Titan.Core.ViewModels
{
    public class MaintenanceViewModel : UnavailableViewModel
    {
        private readonly Timer _timer;
        private bool _dismissed;
        private readonly IAuthenticationService _authenticationService;

        public MaintenanceViewModel(IMvxNavigationService mvxNavigationService, IUserDialogs dialogs, IMvxMessenger messenger, IAuthenticationService authenticationService) : base(mvxNavigationService, dialogs, messenger)
        {
            _authenticationService = authenticationService;
            Title = Strings.MaintenanceTitle;
            Subtitle = Strings.MaintenanceSubtitle;
            Image = Constants.Images.Maintenance;

            _timer = new Timer(30000); //30s delay between checks
            _timer.AutoReset = false; // we don't want the timer to restart automatically
            _timer.Elapsed += HandleTimerElapsed;
            _timer.Disposed += (s, e) => Console.WriteLine("Maintenence timer disposed!");
        }

        /// <summary>
        /// Elapsed is raised on a thread-pool thread, so Dismiss closes the screen through
        /// InvokeOnMainThreadAsync.
        /// </summary>
        async void HandleTimerElapsed(object sender, ElapsedEventArgs e)
        {
            Console.WriteLine("Invoked HandleTimerElapsed");
            _timer.Stop();

            try
            {
                Console.WriteLine("Checking required version...");
                
                // The order matters here. A failing version check throws before the maintenance
                // check runs, and the silent sign-in and Dismiss happen only when neither check
                // throws.
                await _authenticationService.CheckNeedsUpdateAsync();
                await _authenticationService.CheckForMaintenanceAsync();
                await SilentLogAsync();
                await Dismiss();
            }
            catch (MaintenanceException ex)
            {
                Console.WriteLine($"Maintenence is schedulled for {ex.MaintenanceDetails.Start}");
                // Another check is scheduled about 30 seconds later, unless the screen was dismissed
                // (and its timer disposed) while this check was awaiting.
                if (!_dismissed)
                    _timer.Start();
            }
            catch (Exception ex)
            {
                // Any failure other than MaintenanceException is only logged, and the timer is not
                // started again.
                Console.WriteLine("Unable to determine maintenence schedule " + ex.Message);
            }
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            // Each start arms exactly one Elapsed, because AutoReset is false.
            _timer?.Start();
        }

        public override Task OnApplicationForegrounded()
        {
            Console.WriteLine("Starting maintenance check timer...");
            _timer?.Start();

            return Task.CompletedTask;
        }

        public override Task OnApplicationBackgrounded()
        {
            Console.WriteLine("Stopping maintenance check timer...");
            // Stopping cancels a pending check; the next foreground starts a fresh 30-second wait.
            _timer?.Stop();

            return Task.CompletedTask;
        }

        protected override async void OnConnectivityChanged(ConnectivityChangedMessage obj)
        {
            // When the connection drops, this screen closes itself before the no-internet screen
            // is pushed, instead of staying underneath it.
            if (!ConnectivityHelper.IsConnected)
            {
                await Dismiss();
                await NavigationService.Navigate<NoInternetViewModel>();
            }
        }

        /// <summary>
        /// Signs in again with the cached refresh token, as the fingerprint path does. Never throws:
        /// a failed sign-in leaves the user signed out.
        /// </summary>
        private async Task SilentLogAsync()
        {
            try
            {
                var cached = await _authenticationService.GetCachedRefreshTokenAsync();
                if (cached == null)
                {
                    return;
                }

                await _authenticationService.RefreshTokenAsync(new FamilyRefreshTokenRequestModel()
                {
                    RefreshToken = cached.RefreshToken,
                    DeviceId = Settings.FCMToken
                });
                await _authenticationService.GetUserSessionDataAsync();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Silent sign-in failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Marks the screen as dismissed and tears down the timer. It then closes the view model on
        /// the main thread, because one of its callers is the timer's thread-pool callback.
        /// </summary>
        private Task Dismiss()
        {
            _dismissed = true;
            _timer?.Stop();
            _timer?.Close();
            _timer?.Dispose();
            return InvokeOnMainThreadAsync(async () =>
            {
                await NavigationService.Close(this);
            });
        }
    }
}
