/*
 * Relays device network changes to the app messenger as ConnectivityChangedMessage. Initialize
 * hooks the platform event. If the device is already offline, it publishes the current state at
 * once, so subscribers see it without waiting for a change.
 */
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Titan.Core.Tools.Messages;
using Xamarin.Essentials;

namespace Titan.Core.Helpers
{
    public static class ConnectivityHelper
    {
        /// <summary>
        /// Resolved from the IoC container on every access, so the messenger must be registered
        /// before Initialize runs or the event fires.
        /// </summary>
        private static IMvxMessenger _messenger => Mvx.IoCProvider.Resolve<IMvxMessenger>();

        /// <summary>
        /// Only full internet access counts as connected; limited or local-only access reads as
        /// offline.
        /// </summary>
        public static bool IsConnected => Connectivity.NetworkAccess == NetworkAccess.Internet;

        public static void Initialize()
        {
            // Removing the handler before adding it means repeated Initialize calls still run the
            // handler only once per change.
            Connectivity.ConnectivityChanged -= ConnectivityChanged;
            Connectivity.ConnectivityChanged += ConnectivityChanged;

            if (!IsConnected)
            {
                _messenger.Publish(new ConnectivityChangedMessage(new object(), Connectivity.NetworkAccess));
            }
        }

        private static void ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            _messenger.Publish(new ConnectivityChangedMessage(new object(), e.NetworkAccess));
        }
    }
}
