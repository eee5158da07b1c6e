/*
 * Persists app flags and values in platform preferences through static properties. Each value is
 * stored under its own property name. Until first set, PromptBioAuth, InitialLaunch and
 * ShouldPromptReview read as true, and the others read as false, empty or 0.
 */
using Xamarin.Essentials;

namespace Titan.Core.Helpers
{
    public class Settings
    {
        /// <summary>
        /// Keys come from nameof, so renaming any property here changes its key and values saved
        /// earlier are no longer read.
        /// </summary>
        public static string Environment 
        {
            get => Preferences.Get(nameof(Environment), string.Empty);
            set => Preferences.Set(nameof(Environment), value);
        }

        /// <summary>
        /// default(bool) makes this false until the user turns it on.
        /// </summary>
        public static bool BioAuthEnabled
        {
            get => Preferences.Get(nameof(BioAuthEnabled), default(bool));
            set => Preferences.Set(nameof(BioAuthEnabled), value);
        }

        public static bool PromptBioAuth
        {
            get => Preferences.Get(nameof(PromptBioAuth), true);
            set => Preferences.Set(nameof(PromptBioAuth), value);
        }

        public static bool InitialLaunch
        {
            get => Preferences.Get(nameof(InitialLaunch), true);
            set => Preferences.Set(nameof(InitialLaunch), value);
        }

        public static bool PushNotificationsEnabled
        {
            get => Preferences.Get(nameof(PushNotificationsEnabled), false);
            set => Preferences.Set(nameof(PushNotificationsEnabled), value);
        }

        /// <summary>
        /// Reads as an empty string, not null, when no token has been saved.
        /// </summary>
        public static string FCMToken
        {
            get => Preferences.Get(nameof(FCMToken), string.Empty);
            set => Preferences.Set(nameof(FCMToken), value);
        }

        /// <summary>
        /// This and LastNotificationDistrict read as empty strings when nothing has been stored.
        /// </summary>
        public static string LastNotificationPath
        {
            get => Preferences.Get(nameof(LastNotificationPath), string.Empty);
            set => Preferences.Set(nameof(LastNotificationPath), value);
        }

        public static string LastNotificationDistrict
        {
            get => Preferences.Get(nameof(LastNotificationDistrict), string.Empty);
            set => Preferences.Set(nameof(LastNotificationDistrict), value);
        }

        public static bool ShouldPromptReview
        {
            get => Preferences.Get(nameof(ShouldPromptReview), true);
            set => Preferences.Set(nameof(ShouldPromptReview), value);
        }

        /// <summary>
        /// Reads as 0 until first written.
        /// </summary>
        public static int CompletedTransactionsSinceLastReview
        {
            get => Preferences.Get(nameof(CompletedTransactionsSinceLastReview), 0);
            set => Preferences.Set(nameof(CompletedTransactionsSinceLastReview), value);
        }
    }
}
