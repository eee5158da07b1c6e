/*
 * Implements ISecureStorageService over the platform secure store, saving each value as a JSON
 * string under its key and parsing it back on read.
 */
using Xamarin.Essentials;
using System.Threading.Tasks;
using Titan.Core.Interfaces;
using Newtonsoft.Json;

namespace Titan.Core.Services
{
    public class SecureStorageService : ISecureStorageService
    {
        private bool IsIOSAndIsSimulator => DeviceInfo.DeviceType == DeviceType.Virtual && DeviceInfo.Platform == DevicePlatform.iOS;

        public Task<bool> RemoveAsync(string key)
        {
            return Task.FromResult(SecureStorage.Remove(key));
        }

        public async Task<T> RetrieveAsync<T>(string key)
        {
            // A missing key yields default(T), such as null for a model or 0 for an int. The JSON
            // holds no type information, so T must match the shape that was stored.
            var jsonString = await SecureStorage.GetAsync(key);

            if (jsonString is null)
            {
                return default;
            }
            return JsonConvert.DeserializeObject<T>(jsonString);
        }

        public Task StoreAsync(string key, object value)
        {
            // A null value is stored as the JSON text null, which RetrieveAsync reads back as
            // default(T).
            var jsonString = JsonConvert.SerializeObject(value);
            return SecureStorage.SetAsync(key, jsonString);
        }
    }
}
