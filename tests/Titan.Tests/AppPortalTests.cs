/*
 * Runs whole device sessions and checks their transcripts. Each test hands DeviceRun.Run a script
 * of shell commands, one per line: taps, typing, answers to dialogs, pushes, and server and
 * network switches. It then asserts on the one transcript that comes back, where each command
 * appears after "> " and is followed by what the app printed. Order is checked by putting adjacent
 * lines in one Contains or Matches string, and After limits a check to the text after a command.
 * Sessions that do not depend on each other run at once through Parallel, and a folder from
 * NewAppData carries app data from one run into the next.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Droid.Helpers;
using Xunit;

namespace Titan.Tests
{
    /// <summary>
    /// The portal, review, push, no internet, maintenance, update and debug screens, run through
    /// the start command on piped scripts.
    /// </summary>
    public class AppPortalTests
    {
        /// <summary>
        /// The sign-in form's container at the first indent of a screen dump (two spaces per
        /// level), so finding it means the sign-in screen is showing.
        /// </summary>
        private const string Form = "  login_form LinearLayout\n";
        /// <summary>
        /// A screen dump tags any view that is not visible with its state, so this line means the
        /// portal's refresh layout is on the screen but gone.
        /// </summary>
        private const string Hidden = "  swipeRefreshLayout SwipeRefreshLayout (gone)";
        /// <summary>
        /// Four review requests from the page in a row, which is the count at which the rating
        /// question appears.
        /// </summary>
        private const string Four = "js onRequestReview\njs onRequestReview\njs onRequestReview\njs onRequestReview\n";

        /// <summary>
        /// Starts every run on the thread pool before waiting on any, then returns the transcripts
        /// in the order the scripts were given; Result blocks and rethrows a failed run inside an
        /// AggregateException.
        /// </summary>
        private static string[] Parallel(params System.Func<string>[] runs) =>
            runs.Select(Task.Run).ToArray().Select(t => t.Result).ToArray();

        [Fact]
        public void Portal_OpensLinks_AnswersPageDialogs_Reloads_AndLogsOut()
        {
            // Each answer replies to the line before it: ok to the alert, yes and no to the two
            // confirms, and the two pulls fall before and after scrolling back to the top.
            var output = DeviceRun.Run(DeviceRun.SignIn + "yes\nlink tel:5551234\nlink mailto:help@example.com\n" +
                "js-alert Saved\nok\njs-confirm Delete?\nyes\njs-confirm Delete?\nno\nscroll 400\npull\nscroll 0\npull\njs onLogout true\nscreen\ntap btn_signup");

            Assert.Contains("> link tel:5551234\n[device] opens android.intent.action.DIAL tel:5551234", output);
            Assert.Contains("> link mailto:help@example.com\n[device] opens android.intent.action.SENDTO mailto:help@example.com", output);
            // Stops before the reply word, so it holds whatever ok sends back to the page.
            Assert.Contains("[alert] Titan: Saved\n> ok\n[webview] page got:", output);
            Assert.Contains("[confirm] Titan: Delete? (Ok/Cancel)\n> yes\n[webview] page got: confirmed", output);
            Assert.Contains("[confirm] Titan: Delete? (Ok/Cancel)\n> no\n[webview] page got: cancelled", output);
            // Scrolled away from the top, the pull scrolls the page instead of reloading it.
            Assert.Contains("> scroll 400\n> pull\n> scroll 0\n", output);
            // Only the pull at the top reloads, which shows as a new window.startup call with two
            // 40-character uppercase hex arguments right after the second pull.
            Assert.Matches(@"> scroll 0\n> pull\n\[webview\] js: window\.startup\('[0-9A-F]{40}','[0-9A-F]{40}'", output);
            // Everything after the page's logout must show the sign-in form again and the portal
            // layout gone.
            var loggedOut = output.After("js onLogout true");
            Assert.Contains(Form, loggedOut);
            Assert.Contains(Hidden, loggedOut);
            // The access token is gone: the portal opened next gets none.
            Assert.Contains("window.startup('','',false,'','');", output.After("tap btn_signup"));

            // A page bridge built without a logout callback ignores the page's logout.
            new CustomWebViewClient.WebClientJavascriptInterface().onLogout(true);
        }

        [Fact]
        public void Review_AsksOnTheFourthCallOnce_ThenOpensTheStoreOrSendsFeedback()
        {
            // All three sessions reach the fourth request and answer differently: yes and then
            // four more requests, no and then feedback text, and no and then cancel at the prompt.
            var runs = Parallel(
                () => DeviceRun.Run(DeviceRun.SignIn + "yes\n" + Four + "yes\n" + Four),
                () => DeviceRun.Run(DeviceRun.SignIn + "yes\n" + Four + "no\nGreat app"),
                () => DeviceRun.Run(DeviceRun.SignIn + "yes\n" + Four + "no\ncancel"));

            Assert.Contains("> js onRequestReview\n> js onRequestReview\n> js onRequestReview\n> js onRequestReview\n" +
                "[confirm] Titan: Rate your app (Yes/No)\n> yes\n[store] opens review page for com.weldero.family.mobile", runs[0]);
            // Splitting on the question gives the text before it plus one piece per occurrence, so
            // a single piece after Skip(1) means the second batch of four requests asked nothing.
            Assert.Single(runs[0].Split("Rate your app").Skip(1));
            Assert.Contains("[prompt] Titan: Submit whatever you like", runs[1]);
            Assert.Contains("[api] POST /api/FamilyMobileFeedback -> 200 feedback from 1001: Great app", runs[1]);
            // Answering no opens the feedback prompt, and cancelling it must send no feedback
            // request.
            Assert.Contains("> no\n[prompt] Titan: Submit", runs[2]);
            Assert.DoesNotContain("FamilyMobileFeedback", runs[2]);

            // A page bridge built without a review callback ignores the page's request.
            new CustomWebViewClient.WebClientJavascriptInterface().onRequestReview();
        }

        [Fact]
        public void Push_TokenIsSentAtSignIn_MessagesReachThePortalNowOrAtItsNextStartup()
        {
            // The token and the first push arrive before sign-in, so both must wait. The token
            // goes out with the sign-in call, and the push's values ride in the portal's startup
            // call.
            var output = DeviceRun.Run("push-token tok-8\npush grades 7\n" + DeviceRun.SignIn +
                "yes\npush news 9\npush alerts\nback\nscreen\nhome\nlaunch-with inbox 3\ntouch");

            Assert.Contains("[api] POST /api/FamilyAuthentication -> 200 signed in parent@example.com (1001) device tok-8", output);
            // The early push shows up only as the last two startup arguments, never as an
            // openNotification call.
            Assert.Matches(@"window\.startup\('[0-9A-F]{40}','[0-9A-F]{40}',false,'grades','7'\);", output);
            Assert.DoesNotContain("openNotification('grades'", output);
            Assert.Contains("> push news 9\n[log] FCMMessageService: OnMessageReceived\n[webview] js: window.openNotification('news','9');", output);
            // A message without a district still reaches the portal.
            Assert.Contains("> push alerts\n[log] FCMMessageService: OnMessageReceived\n[webview] js: window.openNotification('alerts','');", output);
            Assert.Contains(Hidden, output.After("screen"));
            var tapped = output.After("launch-with");
            // A push that starts the app asks for the fingerprint exactly once, and its values
            // reach startup only after the touch.
            Assert.Single(Regex.Matches(tapped, @"\[fingerprint\]"));
            Assert.Matches(@"window\.startup\('[0-9A-F]{40}','[0-9A-F]{40}',false,'inbox','3'\);", tapped.After("touch"));
            Assert.DoesNotContain("[alert] Error", tapped);
        }

        [Fact]
        public void NoInternet_ShowsConnectionError_OnLossAndAtAnApiCall_UntilOnline_BackGoesHome()
        {
            // The second offline happens while the app is in the background, so the reset screen
            // is still there to tap and the error appears only when the reset makes its API call.
            var output = DeviceRun.Run("offline\nscreen\nonline\nscreen\ntap btn_forgot_password\n" +
                "type et_email parent@example.com\nhome\noffline\nopen\ntap btn_reset\nscreen\nback\nscreen");

            Assert.Contains("> offline\n> screen\n[screen] UnavailableActivity\n  iv_image ImageView image=nointernet\n  tv_title TextView \"Connection Error\"", output);
            Assert.Contains("> online\n> screen\n[screen] MainActivity\n" + Form, output);
            // The progress dialog opens and closes around the failed call, and no reset request
            // reaches the server log.
            Assert.Contains("> tap btn_reset\n[dialog] progress shown\n[dialog] progress dismissed\n> screen\n[screen] UnavailableActivity", output);
            Assert.Contains("tv_title TextView \"Connection Error\"", output.After("tap btn_reset"));
            Assert.DoesNotContain("FamilyPasswordReset", output);
            // Back on the error screen sends a home intent, which the device prints and then
            // treats as going home.
            Assert.Contains("> back\n[device] opens android.intent.action.MAIN android.intent.category.HOME", output);
            Assert.Contains("[screen] home screen", output.After("screen"));
        }

        [Fact]
        public void Maintenance_ShowsOffline_OnA503_AndClosesWithASilentSignInWhenOver()
        {
            // With maintenance on, the silent sign-in after the touch gets a 503. Once maintenance
            // is off, the wait lets the app retry by itself and return to MainActivity.
            var output = DeviceRun.Run(DeviceRun.SignIn + "yes\nback\nserver maintenance on\ntap-end et_password\ntouch\nscreen\n" +
                "server maintenance off\nwait 32\nscreen");

            Assert.Contains("[api] POST /api/FamilyRefreshToken -> 503 maintenance", output);
            Assert.Contains("[screen] UnavailableActivity\n  iv_image ImageView image=maintenance\n  tv_title TextView \"Titan is Currently Offline\"", output.After("touch"));
            var over = output.After("wait 32");
            Assert.Contains("[api] POST /api/FamilyRefreshToken -> 200 new pair for 1001", over);
            Assert.Contains("[screen] MainActivity", over);
        }

        [Fact]
        public void UpdateRequired_ShowsNewVersion_UpdateOpensTheStore_BackGoesHome()
        {
            // The minimum version of 9.0.0 (90000) is above the app's 2.4.0 (24000), so the first
            // screen is the update screen and no sign-in happens.
            var output = DeviceRun.Run("screen\ntap btn_update\nback\nscreen", null, "--min-version \"9.0.0 (90000)\"");

            Assert.Contains("[screen] UpdateRequiredActivity\n  iv_image ImageView image=maintenance\n  tv_title TextView \"New Version Available\"", output);
            // The store link is an intent with no component in the app, so the device prints it
            // instead of opening a screen.
            Assert.Contains("> tap btn_update\n[device] opens android.intent.action.VIEW market://details?id=com.weldero.family.mobile", output);
            Assert.Contains("> back\n[device] opens android.intent.action.MAIN android.intent.category.HOME", output);
            Assert.Contains("[screen] home screen", output.After("screen"));
        }

        [Fact]
        public void Debug_ShowsDetailsAndScreens_AndTheChosenEnvironmentIsUsedAtTheNextStart()
        {
            // The two runs chained in the first session share this folder, so the environment
            // chosen in the first run is read at the second start.
            var appData = DeviceRun.NewAppData();
            // The chained runs are joined into one transcript; the second session runs on its own
            // to check force update.
            var runs = Parallel(
                () => DeviceRun.Run("push-token tok-13\ntap tv_app_version\nscreen\ntap btn_close\nscreen\n" +
                    "tap tv_app_version\ntap btn_environment\nStagingEnvironment", appData)
                    + DeviceRun.Run("tap tv_app_version\nscreen\ntap btn_maintenance\nscreen", appData),
                () => DeviceRun.Run("tap tv_app_version\ntap btn_force_update\nscreen"));

            // The token pushed before any screen opens is shown on the debug screen.
            Assert.Contains("[screen] DebugActivity\n  tv_app_version TextView \"App Version: v2.4.0(24000)\"\n" +
                "  tv_api_environment TextView \"API Environment: ProductionEnvironment\"\n" +
                "  tv_api_url TextView \"https://family.schoolportal.example/\"\n  tv_fcm_token TextView \"tok-13\"", runs[0]);
            Assert.Contains("> tap btn_close\n> screen\n[screen] MainActivity", runs[0]);
            // Answering the environment question prints a toast and kills the app process.
            Assert.Contains("> StagingEnvironment\n[toast] Environment set to: StagingEnvironment. App will close\n[device] app process killed", runs[0]);
            var next = runs[0].After("tap tv_app_version");
            Assert.Contains("\"API Environment: StagingEnvironment\"\n  tv_api_url TextView \"https://family.staging.schoolportal.example/\"", next);
            // From the debug screen, the maintenance button leads to the offline screen and force
            // update leads to the update screen.
            Assert.Contains("tv_title TextView \"Titan is Currently Offline\"", next.After("tap btn_maintenance"));
            Assert.Contains("tv_title TextView \"New Version Available\"", runs[1].After("tap btn_force_update"));
        }
    }
}
