/*
 * Messages published through the MvvmCross messenger to tell subscribers that the app went to the
 * background or foreground, that network access changed, or that a notification arrived.
 */
using MvvmCross.Plugin.Messenger;
using Xamarin.Essentials;

namespace Titan.Core.Tools.Messages
{
    public class ApplicationBackgroundMessage : MvxMessage
    {
        public ApplicationBackgroundMessage(object sender) : base(sender)
        {
        }
    }

    public class ApplicationForegroundMessage : MvxMessage
    {
        public ApplicationForegroundMessage(object sender) : base(sender)
        {
        }
    }

    public class ConnectivityChangedMessage : MvxMessage
    {
        /// <summary>
        /// The network access state reported by Xamarin.Essentials at the moment of the change.
        /// </summary>
        public readonly NetworkAccess NetworkAccess;

        public ConnectivityChangedMessage(object sender, NetworkAccess access) : base(sender)
        {
            NetworkAccess = access;
        }
    }

    public class NotificationReceivedMessage : MvxMessage
    {
        public NotificationReceivedMessage(object sender) : base(sender)
        {
        }
    }
}
