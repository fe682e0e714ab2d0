// Stands in for Xamarin.Essentials off a phone: Preferences, kept in preferences.json under PHR_DATA_DIR.
namespace Xamarin.Essentials
{
    public static class Preferences
    {
        const string Store = "preferences";

        public static bool ContainsKey(string key) => PhoneStore.ContainsKey(Store, key);

        public static void Remove(string key) => PhoneStore.Remove(Store, key);

        public static void Clear() => PhoneStore.Clear(Store);

        public static string Get(string key, string defaultValue) => PhoneStore.Get(Store, key, defaultValue);

        public static bool Get(string key, bool defaultValue) => PhoneStore.Get(Store, key, defaultValue);

        /// <summary>A null value removes the key, as on the phone.</summary>
        public static void Set(string key, string value) => PhoneStore.Set(Store, key, value);

        public static void Set(string key, bool value) => PhoneStore.Set(Store, key, value);
    }
}
