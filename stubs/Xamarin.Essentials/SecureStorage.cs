// Stands in for Xamarin.Essentials off a phone: SecureStorage, kept in securestorage.json under PHR_DATA_DIR (not encrypted).
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        const string Store = "securestorage";

        public static Task<string> GetAsync(string key) => Task.FromResult(PhoneStore.Get<string>(Store, key, null));

        public static Task SetAsync(string key, string value)
        {
            PhoneStore.Set(Store, key, value);
            return Task.CompletedTask;
        }

        public static bool Remove(string key) => PhoneStore.Remove(Store, key);

        public static void RemoveAll() => PhoneStore.Clear(Store);
    }
}
