/*
 * Bridges a hosted web app to Android. The WebView client turns tel: and mailto: links into system
 * dial and compose intents. When the redirect page finishes loading, it calls the page's
 * window.startup with the session tokens and the pending notification target. FCMMessageService
 * leaves that target in Settings, and this client reads it and clears it. The nested interface
 * class passes the page's JavaScript callbacks on to optional delegates. ChromeClient replaces the
 * page's alert and confirm boxes with native dialogs.
 */
using System.Threading.Tasks;
using Acr.UserDialogs;
using Android.Content;
using Android.Net;
using Android.Webkit;
using Java.Interop;
using Plugin.CurrentActivity;
using Titan.Core.Helpers;
using Titan.Core.ViewModels;

namespace Droid.Helpers
{
    public class CustomWebViewClient : WebViewClient
    {
        /// <summary>
        /// Its exported methods are the calls that page JavaScript can make on the bridge object.
        /// Each one forwards to the matching delegate. A delegate left null makes that call do
        /// nothing.
        /// </summary>
        public class WebClientJavascriptInterface : Java.Lang.Object
        {
            private readonly System.Action<bool> _onLogout;
            private readonly System.Func<Task> _onPromptReview;
            private readonly System.Action _registerEndedOrCanceled;

            public WebClientJavascriptInterface(
                System.Action<bool> onLogout = null,
                System.Func<Task> promptReview = null,
                System.Action registerEndedOrCanceled = null)
            {
                _onLogout = onLogout;
                _onPromptReview = promptReview;
                _registerEndedOrCanceled = registerEndedOrCanceled;
            }

            [JavascriptInterface]
            [Export]
            public void onRegisterEndedOrCanceled()
            {
                _registerEndedOrCanceled?.Invoke();
            }

            [JavascriptInterface]
            [Export]
            public void onLogout(bool wasIdleTimeout)
            {
                _onLogout?.Invoke(wasIdleTimeout);
            }

            [JavascriptInterface]
            [Export]
            public void onRequestReview()
            {
                _onPromptReview?.Invoke();
            }
        }

        /// <summary>
        /// The page URL at which OnPageFinished hands the startup data to the page. It is compared
        /// case-insensitively.
        /// </summary>
        private readonly string _redirectUrl;
        private readonly WebView _webView;
        /// <summary>
        /// When this is null, the page is started with empty token strings instead.
        /// </summary>
        private readonly Titan.DTO.FamilyRefreshTokenResponseModel _token;
        /// <summary>
        /// Set only in the branch with no token, so that this startup call runs at most once per
        /// client instance.
        /// </summary>
        private bool _hasLoadedStartup;

        public CustomWebViewClient(Titan.DTO.FamilyRefreshTokenResponseModel token, string redirectUrl, WebView webview)
        {
            _redirectUrl = redirectUrl;
            _webView = webview;
            _token = token;
        }

        /// <summary>
        /// Both overloads send the URL to the same check, so newer and older WebView callback paths
        /// behave alike.
        /// </summary>
        public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
        {
            return ShouldOverrideUrl(request.Url.ToString());
        }

        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            return ShouldOverrideUrl(url);
        }

        /// <summary>
        /// Returning true stops the WebView from loading the URL, and false lets it load normally.
        /// The text is searched for anywhere in the URL, ignoring case, not only at the start.
        /// </summary>
        private bool ShouldOverrideUrl(string url)
        {
            if (url.IndexOf("tel:", System.StringComparison.OrdinalIgnoreCase) >= 0)
            {
                // The intent is started from the activity currently tracked by
                // CrossCurrentActivity.
                CrossCurrentActivity.Current.Activity.StartActivity(new Intent(Intent.ActionDial, Uri.Parse(url)));
                return true;
            }

            if (url.IndexOf("mailto:", System.StringComparison.OrdinalIgnoreCase) >= 0)
            {
                CrossCurrentActivity.Current.Activity.StartActivity(new Intent(Intent.ActionSendto, Uri.Parse(url)));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Prepares a value for a single-quoted JavaScript string literal. Backslashes are doubled
        /// first so that the backslashes added later are not doubled again. For example, O'Brien
        /// becomes O\'Brien. Null and empty input both give an empty string.
        /// </summary>
        private static string EscapeJs(string value)
        {
            if (string.IsNullOrEmpty(value))
                return string.Empty;
            return value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        public override async void OnPageFinished(WebView view, string url)
        {
            if (url.Equals(_redirectUrl, System.StringComparison.OrdinalIgnoreCase))
            {
                string path = Settings.LastNotificationPath;
                string district = Settings.LastNotificationDistrict;

                // The pending target is cleared on every redirect load, even when neither startup
                // branch runs. In that case the values read above are dropped.
                Settings.LastNotificationPath = string.Empty;
                Settings.LastNotificationDistrict = string.Empty;
                
                 // When a token is present, startup runs on every load of the redirect URL, not
                 // just the first.
                 if (_token != null)
                {
                    _webView.EvaluateJavascript($@"window.startup('{EscapeJs(_token.Token)}','{EscapeJs(_token.RefreshToken)}',false,'{EscapeJs(path)}','{EscapeJs(district)}');", null);
                }
                else if(!_hasLoadedStartup)
                {
                    _webView.EvaluateJavascript($@"window.startup('','',false,'{EscapeJs(path)}','{EscapeJs(district)}');", null);
                    _hasLoadedStartup = true;
                }
            }
        }
    }
    
    /// <summary>
    /// Returning true from either override tells the WebView the app handles the dialog. The
    /// JsResult is then completed from the dialog action, and the page's script waits until that
    /// happens.
    /// </summary>
    public class ChromeClient : WebChromeClient
    {
        public override bool OnJsAlert(WebView view, string url, string message, JsResult result)
        {
            UserDialogs.Instance.Alert(new AlertConfig()
            {
                OnAction = () => result.Cancel(),
                Title = "Titan", 
                Message = message
            });
            return true;
        }

        public override bool OnJsConfirm(WebView view, string url, string message, JsResult result)
        {
            UserDialogs.Instance.Confirm(new ConfirmConfig()
            {
                OnAction = confirmed =>
                {
                    if (confirmed)
                        result.Confirm();
                    else
                        result.Cancel();
                },
                Title = "Titan",
                Message = message
            });
            return true;
        }
    }
    
}
