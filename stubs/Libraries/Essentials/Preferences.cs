// Stand-in for Xamarin.Essentials Preferences and SecureStorage: kept in preferences.json / secure_storage.json in the app-data folder.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        private const string File = "preferences.json";

        public static string Get(string key, string defaultValue) => AppDataFile.Read(File, key, defaultValue);
        public static bool Get(string key, bool defaultValue) => AppDataFile.Read(File, key, defaultValue);
        public static int Get(string key, int defaultValue) => AppDataFile.Read(File, key, defaultValue);
        public static void Set(string key, string value) => AppDataFile.Write(File, key, value);
        public static void Set(string key, bool value) => AppDataFile.Write(File, key, value);
        public static void Set(string key, int value) => AppDataFile.Write(File, key, value);
    }

    public static class SecureStorage
    {
        /// <summary>
        /// Values are kept unencrypted in a JSON file here; Xamarin.Essentials encrypts them with a
        /// key held in the Android Keystore.
        /// </summary>
        private const string File = "secure_storage.json";

        public static Task<string> GetAsync(string key) => Task.FromResult(AppDataFile.Read<string>(File, key, null));

        public static Task SetAsync(string key, string value)
        {
            AppDataFile.Write(File, key, value);
            return Task.CompletedTask;
        }

        public static bool Remove(string key) => AppDataFile.Write(File, key, null);
    }
}
