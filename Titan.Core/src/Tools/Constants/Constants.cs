/*
 * Groups shared string keys and patterns. The storage and notification keys must stay stable,
 * because stored or received data is looked up by these exact values.
 */
namespace Titan.Core.Tools.Constants
{
    public static class Constants
    {
        public static class RequestCacheKeys
        {
            public const string ApiVersionResponse = nameof(ApiVersionResponse);
        }

        public static class StorageKeys
        {
            /// <summary>
            /// nameof makes this "AccessToken"; RestService reads the request token from this key.
            /// </summary>
            public const string AccessToken = nameof(AccessToken);
            /// <summary>
            /// A literal key, so renaming the constant keeps stored data, but changing its value
            /// loses it.
            /// </summary>
            public const string RefreshToken = "token";
            public const string PersonId = nameof(PersonId);
        }

        public static class NotificationKeys
        {
            public const string Page = "page";
            public const string DistrictId = "districtId";
        }

        public static class Images
        {
            public const string Maintenance = "maintenance";
            public const string NoInternet = "nointernet";
        }

        public static class Validation
        {
            /// <summary>
            /// Accepts dotted local parts and a domain ending in a 2 to 4 letter suffix, or four
            /// dotted groups of 1 to 3 digits; \z rejects a trailing newline that $ would allow.
            /// </summary>
            public const string EmailRegex = @"^[\w!#$%&'*+\-/=?\^_`{|}~]+(\.[\w!#$%&'*+\-/=?\^_`{|}~]+)*@((([\-\w]+\.)+[a-zA-Z]{2,4})|(([0-9]{1,3}\.){3}[0-9]{1,3}))\z";
        }

        public static class TitanErrorStrings
        {
            /// <summary>
            /// Both values are compared exactly against the first server error in
            /// RestService.HandleHttpErrorAsync.
            /// </summary>
            public const string InvalidEmailOrPassword = "InvalidEmailOrPassword";
            public const string EmailNotFound = "Email not found";
        }
    }
}
