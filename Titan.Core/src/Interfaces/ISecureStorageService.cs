/*
 * Keyed async storage contract; RestService reads the access token through it, and
 * SecureStorageService implements it with JSON.
 */
using System.Threading.Tasks;

namespace Titan.Core.Interfaces
{
    public interface ISecureStorageService
    {
        Task StoreAsync(string key, object value);
        Task<T> RetrieveAsync<T>(string key);
        Task<bool> RemoveAsync(string key);
    }
}
