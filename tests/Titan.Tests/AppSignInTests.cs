/*
 * Drives the app end to end: each test feeds a newline-separated script of taps, typed text and
 * dialog answers to DeviceRun.Run, which runs the device shell as a separate process, and then
 * checks the printed transcript. In that transcript, echoed input starts with "> " and output
 * lines carry tags such as [api], [alert], [screen] and [dialog], so one assertion can match an
 * exact run of lines across both kinds. After() cuts the transcript at the last echo of a given
 * input, so a check sees only what followed that step. Two runs that share one app-data folder
 * check what persists between starts.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Titan.Tests
{
    /// <summary>
    /// Start, sign-in, fingerprint, register, forgot password and background, run through the start
    /// command on piped scripts.
    /// </summary>
    public class AppSignInTests
    {
        /// <summary>
        /// Matching the first line of the sign-in layout, with its indentation and newline, tells
        /// that the form is visible, because a hidden form prints "(gone)" after its type instead.
        /// </summary>
        private const string Form = "  login_form LinearLayout\n";
        /// <summary>
        /// The refresh layout followed by its web view with the loaded portal address, matched as
        /// one string so that both the visible layout and the loaded page are checked at once.
        /// </summary>
        private const string Portal = "  swipeRefreshLayout SwipeRefreshLayout\n    webView WebView url=https://family.schoolportal.example/?native=true";

        /// <summary>
        /// Finds each injected window.startup call that carries two 40-character uppercase hex
        /// tokens and returns the first token of each call. The count says how often the portal was
        /// started with a signed-in pair, and comparing the values says whether the tokens changed.
        /// The empty-token call made by registration does not match.
        /// </summary>
        private static string[] Startups(string output) =>
            Regex.Matches(output, @"window\.startup\('([0-9A-F]{40})','([0-9A-F]{40})',false,'',''\)").Select(m => m.Groups[1].Value).ToArray();

        [Fact]
        public void Start_ShowsTheSignInForm()
        {
            var output = DeviceRun.Run("screen");

            // The version check is made at start, before the sign-in screen is printed.
            Assert.Contains("[api] GET /api/FamilyMobileApplicationVersion -> 200", output);
            Assert.Contains("[screen] MainActivity\n" + Form + "    tv_email_label TextView \"Email address\"", output);
            Assert.Contains("tv_password_label TextView \"Password\"", output);
            Assert.Contains("btn_login Button \"Login\"", output);
            // The label combines the manifest's version name and version code.
            Assert.Contains("tv_app_version TextView \"v2.4.0(24000)\"", output);
        }

        [Fact]
        public void SignIn_ChecksTheFormThenShowsThePortal_AndDecliningBiometricsForgetsTheUser()
        {
            // The script tries an empty email, an incomplete email, a valid email with no
            // password, a wrong password and then the right one, declines the fingerprint offer
            // with "no", dumps the screen, goes back and taps the end of the password field.
            var output = DeviceRun.Run("tap btn_login\nok\ntype et_email parent@\ntap btn_login\nok\n" +
                "type et_email parent@example.com\ntap btn_login\nok\ntype et_password wrong\ntap btn_login\nok\n" +
                "type et_password Passw0rd!\ntap btn_login\nno\nscreen\nback\ntap-end et_password\nok");

            // An empty address and an incomplete address give the same alert, and each alert is
            // answered with ok before the next step.
            Assert.Contains("> tap btn_login\n[alert] Error: Email address is invalid\n> ok\n> type et_email parent@\n> tap btn_login\n[alert] Error: Email address is invalid", output);
            Assert.Contains("> type et_email parent@example.com\n> tap btn_login\n[alert] Password is required", output);
            // A rejected password still shows the progress dialog and dismisses it around the
            // call.
            Assert.Contains("[dialog] progress shown\n[api] POST /api/FamilyAuthentication -> 400 InvalidEmailOrPassword parent@example.com\n[dialog] progress dismissed\n[alert] Error: Invalid email or password", output);
            // A successful sign-in makes two calls, the POST and then the session GET, before the
            // dialog is dismissed and the fingerprint offer appears.
            Assert.Contains("[dialog] progress shown\n[api] POST /api/FamilyAuthentication -> 200 signed in parent@example.com (1001)\n" +
                "[api] GET /api/FamilyAuthentication -> 200 session of 1001\n[dialog] progress dismissed\n[confirm] Place your finger", output);
            // The portal is started once, with a token pair, after the offer is declined.
            Assert.Single(Startups(output.After("no")));
            Assert.Contains("  login_form LinearLayout (gone)", output);
            Assert.Contains(Portal, output);
            // After the offer was declined, tapping the end of the password field reports
            // biometrics as unavailable instead of asking for a finger.
            Assert.Contains("[alert] Biometric Authentication Unavailable", output.After("tap-end et_password"));
        }

        [Fact]
        public void Fingerprint_RefreshesTheTokens_OnTapAndOnTheNextStart()
        {
            // Both runs use this folder, so the second start sees what the first one stored.
            var appData = DeviceRun.NewAppData();
            // Signs in and accepts the fingerprint offer, goes back, cancels one prompt, dumps the
            // screen, then touches the sensor on a second prompt. Finally it goes back, removes
            // the finger hardware with "finger none" and taps again.
            var first = DeviceRun.Run(DeviceRun.SignIn + "yes\nback\ntap-end et_password\ncancel\nscreen\n" +
                "tap-end et_password\ntouch\nback\nfinger none\ntap-end et_password\nok", appData);
            // The second run begins with a touch, because the prompt is already showing at start.
            var next = DeviceRun.Run("touch\nscreen", appData);

            var cancelled = first.After("cancel");
            // Cancelling makes no API call before the next tap, and the form stays on screen.
            Assert.DoesNotContain("[api]", cancelled.Substring(0, cancelled.IndexOf("> tap-end")));
            Assert.Contains(Form, cancelled);
            var touched = first.After("touch");
            Assert.Contains("[api] POST /api/FamilyRefreshToken -> 200 new pair for 1001", touched);
            var tokens = Startups(first);
            // One start comes from signing in and one from the fingerprint touch, and each start
            // gets its own pair.
            Assert.Equal(2, tokens.Length);
            Assert.NotEqual(tokens[0], tokens[1]);
            // With no finger hardware, the tap reports that biometrics are not supported.
            Assert.Contains("[alert] Biometric authentication is not supported.", first.After("tap-end et_password"));

            // The prompt is shown at start, before any input is given.
            Assert.Contains("[fingerprint] Place your finger", next.Substring(0, next.IndexOf("> touch")));
            Assert.Contains("[dialog TitanFingerPrintDialog, background #99000000]", next);
            Assert.Contains("[api] POST /api/FamilyRefreshToken -> 200 new pair for 1001", next);
            // The new start uses a pair that differs from the first run's last pair, so each start
            // refreshes the tokens.
            Assert.DoesNotContain(tokens[1], Startups(next));
            Assert.Single(Startups(next));
            Assert.Contains(Portal, next);
        }

        [Fact]
        public void Register_OpensThePortalWithoutTokens_UntilThePageEndsIt()
        {
            var output = DeviceRun.Run("tap btn_signup\nscreen\njs onRegisterEndedOrCanceled\nscreen");

            // Registration starts the portal exactly once, with empty tokens.
            Assert.Single(Regex.Matches(output, Regex.Escape("window.startup('','',false,'','');")));
            Assert.Contains(Portal, output.Substring(0, output.IndexOf("> js")));
            // The last dump comes after the page's end signal and shows the sign-in form again.
            Assert.Contains(Form, output.After("screen"));
        }

        [Fact]
        public void ForgotPassword_ChecksTheEmail_ResetsAndCloses()
        {
            // push-token sets the device token that tapping tv_token copies later.
            var output = DeviceRun.Run("push-token tok-42\ntap btn_forgot_password\ntype et_email bad\ntap btn_reset\nok\n" +
                "type et_email nobody@example.com\ntap btn_reset\nok\ntap tv_token\ntap btn_cancel\nscreen\n" +
                "tap btn_forgot_password\ntype et_email parent@example.com\ntap btn_reset\nok\nscreen");

            // A malformed address is rejected before any reset call is sent.
            Assert.Contains("> tap btn_reset\n[alert] Error: Email address is invalid", output);
            Assert.Contains("[api] POST /api/FamilyPasswordReset -> 400 Email not found nobody@example.com", output);
            Assert.Contains("[alert] Error: The email could not be found.", output);
            Assert.Contains("> tap tv_token\n[toast] Copied to clipboard\n[clipboard] tok-42", output);
            // Cancel closes the reset dialog and returns straight to the main screen.
            Assert.Contains("> tap btn_cancel\n> screen\n[screen] MainActivity", output);
            Assert.Contains("[api] POST /api/FamilyPasswordReset -> 200 reset link for parent@example.com", output);
            Assert.Contains("[alert] Success!", output);
            Assert.Contains("[screen] MainActivity\n" + Form, output.After("screen"));
        }

        [Fact]
        public void Background_HidesThePortal_AndForegroundAsksForTheFingerprint()
        {
            // home sends the app to the background, and open brings it back to the foreground.
            var output = DeviceRun.Run(DeviceRun.SignIn + "yes\nhome\nscreen\nopen\ncancel\nscreen");

            Assert.Contains("> screen\n[screen] home screen", output);
            // Coming back to the foreground asks for the fingerprint at once.
            Assert.Contains("> open\n[log] MainApplication: Application entered foreground state\n[fingerprint] Place your finger", output);
            Assert.Contains(Form, output.After("screen"));
            // While in the background, the web view was hidden and loaded with a blank page, so
            // the portal cannot be seen again without a fingerprint.
            Assert.Contains("SwipeRefreshLayout (gone)\n    webView WebView url=about: blank", output.After("screen"));
        }
    }
}
