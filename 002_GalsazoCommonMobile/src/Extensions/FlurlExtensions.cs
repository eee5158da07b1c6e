using System;
using System.Threading.Tasks;
using Flurl.Http;
using Flurl.Http.Configuration;

namespace Galsazo.Common.Mobile.Extensions
{
    /// <summary>
    /// Helpers that chain listeners onto Flurl settings instead of replacing whatever listener is
    /// already there.
    /// </summary>
    public static class FlurlExtensions
    {
        public static void AddBeforeCallListener(this FlurlHttpSettings settings, Func<FlurlCall, Task> listener)
        {
            Func<FlurlCall, Task> newListener = listener;

            // The earlier listener runs first but is not awaited, so it is not guaranteed to
            // finish before the new one runs, and its exceptions are lost.
            if (settings.BeforeCallAsync is Func<FlurlCall, Task> existing)
                newListener = (call) => { existing(call); return listener(call); };

            settings.BeforeCallAsync = newListener;
        }

        public static void AddAfterCallListener(this FlurlHttpSettings settings, Func<FlurlCall, Task> listener)
        {
            Func<FlurlCall, Task> newListener = listener;

            if (settings.AfterCallAsync is Func<FlurlCall, Task> existing)
                newListener = (call) => { existing(call); return listener(call); };

            settings.AfterCallAsync = newListener;
        }

        public static void AddErrorListener(this FlurlHttpSettings settings, Func<FlurlCall, Task> listener)
        {
            Func<FlurlCall, Task> newListener = listener;

            if (settings.OnErrorAsync is Func<FlurlCall, Task> existing)
                newListener = (call) => { existing(call); return listener(call); };

            settings.OnErrorAsync = newListener;
        }
    }
}
