using Android.App;
using Android.Util;
using Firebase.Messaging;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Titan.Core.Helpers;
using Titan.Core.Tools.Constants;
using Titan.Core.Tools.Messages;

namespace Droid
{
    [Service]
    [IntentFilter(new[] { @"com.google.firebase.MESSAGING_EVENT" })]
    public class FCMMessageService : FirebaseMessagingService
    {
        const string TAG = "FCMMessageService";
        public override void OnNewToken(string token)
        {
            Log.Debug(TAG, "OnNewToken");
            Settings.FCMToken = token;
        }

        public override void OnMessageReceived(RemoteMessage message)
        {
            Log.Debug(TAG, "OnMessageReceived");
            // The target is stored for CustomWebViewClient, which hands it to the page at its next
            // redirect load and then clears it. A key the payload lacks is stored as empty.
            Settings.LastNotificationPath = message.Data.TryGetValue(Constants.NotificationKeys.Page, out var page) ? page : string.Empty;
            Settings.LastNotificationDistrict = message.Data.TryGetValue(Constants.NotificationKeys.DistrictId, out var district) ? district : string.Empty;
            
            // The message is published only if MvvmCross has started.
            if (Mvx.IoCProvider.TryResolve(out IMvxMessenger messenger))
                messenger.Publish(new NotificationReceivedMessage(this));
        }
    }
}
