/*
 * Lets several async hooks share the single before-call, after-call and error slots of a Flurl
 * settings object. Each method wraps the hook already in the slot and the new one into one
 * delegate that awaits them in order.
 */
using System;
using System.Threading.Tasks;
using Flurl.Http;
using Flurl.Http.Configuration;

namespace Galsazo.Common.Mobile.Extensions
{
    public static class FlurlExtensions
    {
        /// <summary>
        /// If A, B and C are added in that order, the result is one delegate that runs A, then B,
        /// then C. When the slot is empty, the listener is stored unwrapped.
        /// </summary>
        public static void AddBeforeCallListener(this FlurlHttpSettings settings, Func<FlurlCall, Task> listener)
        {
            Func<FlurlCall, Task> newListener = listener;

            // The earlier listener runs first and is awaited, so it finishes before the new one
            // runs, and its exceptions reach the call.
            if (settings.BeforeCallAsync is Func<FlurlCall, Task> existing)
                newListener = async (call) => { await existing(call); await listener(call); };

            settings.BeforeCallAsync = newListener;
        }

        /// <summary>
        /// An added listener can't be taken out again on its own, because the earlier delegate is
        /// reachable only through the wrapper.
        /// </summary>
        public static void AddAfterCallListener(this FlurlHttpSettings settings, Func<FlurlCall, Task> listener)
        {
            Func<FlurlCall, Task> newListener = listener;

            if (settings.AfterCallAsync is Func<FlurlCall, Task> existing)
                newListener = async (call) => { await existing(call); await listener(call); };

            settings.AfterCallAsync = newListener;
        }

        /// <summary>
        /// The error slot chains the same way as the other two, with the older hook awaited before
        /// the new one.
        /// </summary>
        public static void AddErrorListener(this FlurlHttpSettings settings, Func<FlurlCall, Task> listener)
        {
            Func<FlurlCall, Task> newListener = listener;

            if (settings.OnErrorAsync is Func<FlurlCall, Task> existing)
                newListener = async (call) => { await existing(call); await listener(call); };

            settings.OnErrorAsync = newListener;
        }
    }
}
