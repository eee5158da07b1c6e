/*
 * Unit tests of the core library, run in-process against a local FamilyApi HTTP server that is
 * started once per process; the server's request log lines collect in ApiLog. Each test gets a
 * fresh app-data folder with a generated manifest reporting version 2.4.0, build 24000. The
 * server's maintenance flag and minimum version are reset for each test, so a test may change
 * them. Small fakes stand in for navigation, the environment and the synchronization context, so
 * view-model logic can be checked without a UI. Dispose turns network access back on and deletes
 * the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Microsoft.Extensions.Caching.Memory;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using StandIn;
using Titan.Api;
using Titan.Core;
using Titan.Core.Environments;
using Titan.Core.Helpers;
using Titan.Core.Interfaces;
using Titan.Core.Services;
using Titan.Core.Tools;
using Titan.Core.Tools.Exceptions;
using Titan.Core.ViewModels;
using Titan.DTO;
using Xamarin.Essentials;
using Xunit;

namespace Titan.Tests
{
    // One collection, run serially: these touch static state (preferences, connectivity, Flurl's
    // global settings, the device's open question).
    [Collection("core")]
    public class CoreTests : IDisposable
    {
        /// <summary>
        /// Shared by all tests and never cleared, so assertions search it for a line instead of
        /// counting entries.
        /// </summary>
        private static readonly List<string> ApiLog = new List<string>();
        private static readonly FamilyApi Api = new FamilyApi { Log = line => { lock (ApiLog) ApiLog.Add(line); } };
        /// <summary>
        /// The server starts during static initialization, and every test reuses its base address.
        /// </summary>
        private static readonly Uri ApiUrl = Api.Start();

        public CoreTests()
        {
            // A GUID in the name gives each test its own folder under the temp path.
            Device.AppDataFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "titan-core-" + Guid.NewGuid().ToString("N"))).FullName;
            Device.ManifestPath = Path.Combine(Device.AppDataFolder, "AndroidManifest.xml");
            // The update-check tests compare the server's minimum against this version, 2.4.0
            // (24000).
            File.WriteAllText(Device.ManifestPath, "<manifest xmlns:android=\"http://schemas.android.com/apk/res/android\" android:versionCode=\"24000\" android:versionName=\"2.4.0\" />");
            Api.Maintenance = false;
            // This minimum is below the manifest version, so by default no update is required.
            Api.MinimumVersion = "2.0.0 (20000)";
        }

        public void Dispose()
        {
            // Some tests switch the network off; turning it back on keeps later tests unaffected.
            Connectivity.SetNetworkAccess(NetworkAccess.Internet);
            Directory.Delete(Device.AppDataFolder, true);
        }

        /// <summary>
        /// Overrides only the API base URL, so a service can be pointed at any server.
        /// </summary>
        private class Env : EnvironmentConfig
        {
            private readonly Uri _url;
            public Env(Uri url) { _url = url; }
            public override Uri ApiBaseUrl => _url;
        }

        /// <summary>
        /// Each call builds a new memory cache, so cached answers never carry over between
        /// services.
        /// </summary>
        private static IAuthenticationService Service(Uri url) =>
            new AuthenticationService(new SecureStorageService(), new Env(url), new MemoryCache(new MemoryCacheOptions()));

        /// <summary>Catches what an async void method throws at its end, and tells when it ends.</summary>
        private class AsyncVoidContext : SynchronizationContext
        {
            public readonly TaskCompletionSource<Exception> Ended = new TaskCompletionSource<Exception>();
            private Exception _thrown;

            /// <summary>
            /// Runs the callback inline on the caller's thread. An exception thrown at the end of
            /// an async void method is posted here, so it is recorded instead of escaping.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state)
            {
                try { d(state); }
                catch (Exception e) { _thrown = e; }
            }

            /// <summary>
            /// An async void method signals completion here when it ends, so Ended yields the
            /// exception it threw, or null if it threw none.
            /// </summary>
            public override void OperationCompleted() => Ended.TrySetResult(_thrown);
        }

        /// <summary>
        /// The smallest implementer needed to call HasValidEmail on a settable Email.
        /// </summary>
        private class EmailForm : IEmailValidator
        {
            public string Email { get; set; }
        }

        /// <summary>
        /// Records the view-model types navigated to, and every Close reports success.
        /// </summary>
        private class Navigation : IMvxNavigationService
        {
            public readonly List<Type> Shown = new List<Type>();

            public Task Navigate<TViewModel>() where TViewModel : IMvxViewModel
            {
                Shown.Add(typeof(TViewModel));
                return Task.CompletedTask;
            }

            public Task<bool> Close(IMvxViewModel viewModel) => Task.FromResult(true);
        }

        /// <summary>
        /// A BaseViewModel wired to the recording navigation. Alerts go through
        /// UserDialogs.Instance, which shows them as the device's pending question.
        /// </summary>
        private class Screen : BaseViewModel
        {
            public Screen() : base(new Navigation(), UserDialogs.Instance, new MvxMessengerHub()) { }
            public List<Type> Shown => ((Navigation)NavigationService).Shown;
        }

        /// <summary>
        /// Measured against the manifest's 2.4.0 (24000): the three numbers decide first and the
        /// build number only breaks ties. So 2.3.9 (99999) is lower and 2.4.1 (00001) is higher.
        /// "3.0" does not parse, so no update is needed.
        /// </summary>
        [Theory]
        [InlineData("2.0.0 (20000)", false)]
        [InlineData("2.4.0 (24000)", false)]
        [InlineData("2.3.9 (99999)", false)]
        [InlineData("2.4.1 (00001)", true)]
        [InlineData("2.4.0 (24001)", true)]
        [InlineData("3.0.0 (10000)", true)]
        [InlineData("3.0", false)]
        public void AnUpdateIsNeededOnlyWhenTheMinimumIsAboveTheManifestVersion(string minimum, bool needed)
        {
            Assert.Equal(needed, new FamilyMobileApplicationVersionResponse { MinimumVersion = minimum }.CheckNeedsAppUpdate());
        }

        /// <summary>
        /// The build must have exactly five digits, and leading zeros are allowed: (00150) gives
        /// 150 while (2400) is rejected. Two spaces before the build are accepted, but only two
        /// version numbers are not.
        /// </summary>
        [Theory]
        [InlineData("2.4.0 (24000)", new[] { 2, 4, 0, 24000 })]
        [InlineData("10.20.30  (00150)", new[] { 10, 20, 30, 150 })]
        [InlineData("2.4.0 (2400)", new int[0])]
        [InlineData("2.4 (24000)", new int[0])]
        public void VersionsParseAsThreeNumbersAndAFiveDigitBuild(string version, int[] parts)
        {
            // A failed parse gives an empty array, not null, because the result is compared with
            // the empty expected parts.
            Assert.Equal(parts.Length > 0, version.TryParseIntArrayFromVersion(out var result));
            Assert.Equal(parts, result);
        }

        /// <summary>
        /// Surrounding spaces are trimmed and an IP literal domain is accepted. A six-letter
        /// top-level domain, a missing top-level domain, an empty string and null are all rejected.
        /// </summary>
        [Theory]
        [InlineData(" parent@example.com ", true)]
        [InlineData("a.b+c@mail.example.org", true)]
        [InlineData("user@10.0.0.1", true)]
        [InlineData("user@example.museum", false)]
        [InlineData("user@example", false)]
        [InlineData("", false)]
        [InlineData(null, false)]
        public void EmailsAreTrimmedAndChecked(string email, bool valid)
        {
            var form = new EmailForm { Email = email };
            Assert.Equal(valid, form.HasValidEmail());
            // The check writes the trimmed address back to the form, and null stays null.
            Assert.Equal(email?.Trim(), form.Email);
        }

        /// <summary>
        /// An empty stored value gives no override, and so production. The three known names map to
        /// themselves, and any other value gives the family mobile environment.
        /// </summary>
        [Theory]
        [InlineData("", null)]
        [InlineData("DemoEnvironment", "DemoEnvironment")]
        [InlineData("TestEnvironment", "TestEnvironment")]
        [InlineData("ProductionEnvironment", "ProductionEnvironment")]
        [InlineData("Anything", "FamilyMobileEnvironment")]
        public void TheStoredEnvironmentOverridesProduction(string stored, string expected)
        {
            Settings.Environment = stored;
            Assert.Equal(expected, AppConfig.GetEnvironmentOverride()?.EnvironmentName);
            // AppConfig.Environment is cached, so it must be invalidated before the new setting is
            // read.
            AppConfig.Invalidate();
            Assert.Equal(expected ?? "ProductionEnvironment", AppConfig.Environment.EnvironmentName);
            Settings.Environment = "";
            // Clears the setting and the cache so that other tests see production again.
            AppConfig.Invalidate();
        }

        [Fact]
        public async Task A503BecomesAMaintenanceExceptionWithTheStartFromItsBody()
        {
            Api.Maintenance = true;
            var e = await Assert.ThrowsAsync<MaintenanceException>(() => Service(ApiUrl).CheckForMaintenanceAsync());
            // Compared in UTC with the start that the server put in its 503 body.
            Assert.Equal(Api.MaintenanceStart, e.MaintenanceDetails.Start.ToUniversalTime());
        }

        [Fact]
        public async Task AMaintenanceCheckEndingAfterTheScreenWasDismissedDoesNotRestartItsTimer()
        {
            Api.Maintenance = true;
            var vm = new MaintenanceViewModel(new Navigation(), UserDialogs.Instance, new MvxMessengerHub(), Service(ApiUrl));
            // Calls the view model's non-public methods by reflection, by name.
            Func<string, object[], object> call = (name, args) => typeof(MaintenanceViewModel)
                .GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(vm, args);

            // The connection drops while a timed check awaits the server: the screen is dismissed,
            // then the check reports that maintenance goes on.
            await (Task)call("Dismiss", null);
            var context = new AsyncVoidContext();
            var previous = SynchronizationContext.Current;
            // The async void handler captures the current context when it starts, so only the
            // synchronous call needs the swap. Its later continuations still post to this context
            // after the previous one is restored.
            SynchronizationContext.SetSynchronizationContext(context);
            call("HandleTimerElapsed", new object[] { null, null });
            SynchronizationContext.SetSynchronizationContext(previous);

            // Null means the handler, finishing after the screen was dismissed, ended without
            // throwing.
            Assert.Null(await context.Ended.Task);
        }

        [Fact]
        public async Task AFailedCallWhileOfflineBecomesNoInternetConnectionException()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var closed = new Uri($"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/");
            // The port is found free and released, so nothing listens on it and the call fails to
            // connect.
            probe.Stop();
            // With network access set to None, the connection failure becomes
            // NoInternetConnectionException; Dispose restores access afterwards.
            Connectivity.SetNetworkAccess(NetworkAccess.None);
            await Assert.ThrowsAsync<NoInternetConnectionException>(() => Service(closed).CheckForMaintenanceAsync());
        }

        [Theory]
        [InlineData("login", "Invalid email or password")]
        [InlineData("reset", "The email could not be found.  Please try again or submit a different email address.")]
        [InlineData("refresh", "InvalidRefreshToken")]
        [InlineData("no body", "An unexpected error has occurred")]
        public async Task ServerErrorsBecomeTitanServerExceptionsWithTheirMessage(string call, string message)
        {
            // "no body" uses a path the server does not serve, so the error carries no message and
            // the generic text is expected.
            var auth = Service(call == "no body" ? new Uri(ApiUrl, "missing/") : ApiUrl);
            Func<Task> act = call switch
            {
                "login" => () => auth.LoginAsync(new FamilyAuthenticateRequestModel { Username = "parent@example.com", Password = "wrong" }),
                "reset" => () => auth.RequestPasswordResetAsync(new CreatePasswordResetRequestModel { Email = "nobody@example.com" }),
                "refresh" => () => auth.RefreshTokenAsync(new FamilyRefreshTokenRequestModel { RefreshToken = "stale" }),
                _ => () => auth.CheckForMaintenanceAsync(),
            };
            // The exception's message is the text the server sent, or the generic fallback when
            // none was sent.
            var e = await Assert.ThrowsAsync<TitanServerException>(act);
            Assert.Equal(message, e.Message);
        }

        [Fact]
        public async Task SignInStoresThePairUnderBothKeysAndRefreshUsesTheStoredPerson()
        {
            var auth = Service(ApiUrl);
            var pair = await auth.LoginAsync(new FamilyAuthenticateRequestModel { Username = "guardian@example.com", Password = "Secret123" });
            // The access token is stored under "AccessToken" and the refresh pair under "token".
            // Contains is used because each stored value holds the token rather than equalling it.
            Assert.Contains(pair.Token, await SecureStorage.GetAsync("AccessToken"));
            Assert.Contains(pair.RefreshToken, await SecureStorage.GetAsync("token"));
            // The session call returns person 1002 for this account.
            Assert.Equal("1002", (await auth.GetUserSessionDataAsync()).PersonId);

            // The stand-in refuses a refresh without x-api-version 2 or for another person.
            var renewed = await auth.RefreshTokenAsync(new FamilyRefreshTokenRequestModel { RefreshToken = pair.RefreshToken });
            Assert.NotEqual(pair.Token, renewed.Token);
            // The renewed pair replaces the cached refresh token.
            Assert.Equal(renewed.RefreshToken, (await auth.GetCachedRefreshTokenAsync()).RefreshToken);
            // The server thread writes to the log, so it is read under the same lock.
            lock (ApiLog)
                Assert.Contains(ApiLog, l => l.Contains("/api/FamilyRefreshToken -> 200 new pair for 1002"));

            await auth.ClearAccessTokenAsync();
            Assert.Null(await auth.GetCachedAccessTokenAsync());
            // Clearing the access token keeps the refresh token.
            Assert.NotNull(await auth.GetCachedRefreshTokenAsync());

            Settings.LastNotificationPath = "news";
            await auth.ClearUserDataAsync();
            Assert.Null(await auth.GetCachedRefreshTokenAsync());
            Assert.Null(await SecureStorage.GetAsync("PersonId"));
            // Clearing user data also removes the refresh token and the person id, and resets the
            // last notification path to empty.
            Assert.Equal("", Settings.LastNotificationPath);
        }

        [Fact]
        public async Task TheVersionAnswerIsCachedUnlessBypassed()
        {
            var auth = Service(ApiUrl);
            // The first answer, with minimum 2.0.0, is cached, so the second call passes even
            // after the server's minimum rises to 9.0.0.
            await auth.CheckNeedsUpdateAsync();
            Api.MinimumVersion = "9.0.0 (90000)";
            await auth.CheckNeedsUpdateAsync();
            // Passing true skips the cache, fetches 9.0.0 (90000) and finds the app out of date.
            await Assert.ThrowsAsync<AppOutOfDateException>(() => auth.CheckNeedsUpdateAsync(true));
        }

        /// <summary>
        /// GetFromApi maps each blocking failure to exactly one screen, and a success shows none.
        /// </summary>
        [Theory]
        [InlineData("ok", null)]
        [InlineData("offline", typeof(NoInternetViewModel))]
        [InlineData("maintenance", typeof(MaintenanceViewModel))]
        [InlineData("out of date", typeof(UpdateRequiredViewModel))]
        public async Task GetFromApiSendsBlockingFailuresToTheirScreens(string outcome, Type screen)
        {
            var vm = new Screen();
            var ran = false;
            if (outcome == "offline")
                Connectivity.SetNetworkAccess(NetworkAccess.None);
            await vm.GetFromApi(() =>
            {
                // Records whether the view model was busy while the action ran, which also shows
                // that the action ran at all.
                ran = vm.IsBusy;
                return outcome switch
                {
                    "maintenance" => throw new MaintenanceException(),
                    "out of date" => throw new AppOutOfDateException(),
                    _ => Task.CompletedTask,
                };
            });
            // Offline, the action never runs and the no-internet screen is shown instead.
            Assert.Equal(outcome != "offline", ran);
            Assert.Equal(screen == null ? new Type[0] : new[] { screen }, vm.Shown);
            // Busy is cleared after every outcome.
            Assert.False(vm.IsBusy);
        }

        [Fact]
        public async Task GetFromApiAlertsServerErrorsThenTriesAgainAndLetsOtherErrorsThrough()
        {
            var vm = new Screen();
            var retried = false;
            // The second action is the retry. The run is not awaited yet because the alert blocks
            // until it is answered.
            var run = vm.GetFromApi(() => throw new TitanServerException(null, "Invalid email or password", null),
                () => Task.FromResult(retried = true));
            // The server error's message is waiting as the device's pending question.
            Assert.Equal("[alert] Error: Invalid email or password", Device.PendingQuestion);
            Assert.False(retried);
            // Answering ok lets GetFromApi go on to the retry action.
            Assert.True(Device.TryAnswer("ok"));
            await run;
            Assert.True(retried);
            Assert.False(vm.IsBusy);
            Assert.Empty(vm.Shown);

            // Errors other than the handled kinds propagate to the caller.
            await Assert.ThrowsAsync<InvalidOperationException>(() => vm.GetFromApi(() => throw new InvalidOperationException()));
        }
    }
}
