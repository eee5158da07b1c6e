// Stand-in helper (no Xamarin.Essentials API): the JSON files in the device's app-data folder behind Preferences and SecureStorage.
using System.IO;
using Newtonsoft.Json.Linq;

namespace Xamarin.Essentials
{
    internal static class AppDataFile
    {
        private static readonly object Gate = new object();

        public static T Read<T>(string name, string key, T defaultValue)
        {
            lock (Gate)
                return Load(name).TryGetValue(key, out var value) ? value.ToObject<T>() : defaultValue;
        }

        // Stores the value (null removes the key); true when the key was there before.
        public static bool Write(string name, string key, object value)
        {
            lock (Gate)
            {
                var all = Load(name);
                var had = all.Remove(key);
                if (value != null)
                    all[key] = JToken.FromObject(value);
                Directory.CreateDirectory(StandIn.Device.AppDataFolder);
                File.WriteAllText(PathOf(name), all.ToString());
                return had;
            }
        }

        private static string PathOf(string name) => Path.Combine(StandIn.Device.AppDataFolder, name);

        private static JObject Load(string name) => File.Exists(PathOf(name)) ? JObject.Parse(File.ReadAllText(PathOf(name))) : new JObject();
    }
}
