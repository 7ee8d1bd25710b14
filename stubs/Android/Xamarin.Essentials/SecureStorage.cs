// Stands in for Xamarin.Essentials.SecureStorage (Android keystore): values kept in a file in the app's folder.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        static readonly KeyValueFile store = new KeyValueFile("securestorage.json");

        public static Task<string> GetAsync(string key) => Task.FromResult(store.Get(key));

        public static Task SetAsync(string key, string value)
        {
            store.Set(key, value);
            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            var had = store.Get(key) != null;
            store.Set(key, null);
            return had;
        }
    }
}
