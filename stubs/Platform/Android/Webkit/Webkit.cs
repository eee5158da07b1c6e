// Stand-in for Android.Webkit: a web view that records its URL, reports loads to its client, prints scripts and keeps JS interfaces.
using System;
using System.Collections.Generic;
using Android.Views;

namespace Android.Webkit
{
    public class WebView : View
    {
        internal WebViewClient Client;
        internal WebChromeClient ChromeClient;
        internal readonly Dictionary<string, Java.Lang.Object> Interfaces = new Dictionary<string, Java.Lang.Object>();

        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }

        public void SetWebViewClient(WebViewClient client) => Client = client;
        public void SetWebChromeClient(WebChromeClient client) => ChromeClient = client;
        public void AddJavascriptInterface(Java.Lang.Object obj, string interfaceName) => Interfaces[interfaceName] = obj;
        /// <summary>
        /// Only prints the script; it is not run and resultCallback is never called, unlike
        /// Android, which runs it and passes the result to the callback.
        /// </summary>
        public void EvaluateJavascript(string script, IValueCallback resultCallback) => StandIn.Device.Print($"[webview] js: {script}");

        public void LoadUrl(string url)
        {
            Url = url;
            // Finishes at once with no load; Android loads asynchronously and calls OnPageStarted
            // first.
            Client?.OnPageFinished(this, url);
        }
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool DomStorageEnabled { get; set; }
    }

    public interface IValueCallback
    {
    }

    public interface IWebResourceRequest
    {
        Android.Net.Uri Url { get; }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) => false;
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;

        public virtual void OnPageFinished(WebView view, string url)
        {
        }
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public virtual bool OnJsAlert(WebView view, string url, string message, JsResult result) => false;
        public virtual bool OnJsConfirm(WebView view, string url, string message, JsResult result) => false;
    }

    // The page's side of a JS alert or confirm: what it gets back is printed.
    public class JsResult : Java.Lang.Object
    {
        internal JsResult()
        {
        }

        public void Confirm() => StandIn.Device.Print("[webview] page got: confirmed");
        public void Cancel() => StandIn.Device.Print("[webview] page got: cancelled");
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class JavascriptInterfaceAttribute : Attribute
    {
    }
}
