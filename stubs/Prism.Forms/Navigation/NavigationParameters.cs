// Stand-in for Prism's navigation parameters and page callbacks (Prism.Navigation), written from the app's calls:
// NavigationParameters (Add, ContainsKey, GetValue<T>, indexer, enumeration, a query string), the navigation
// mode carried beside the entries (GetNavigationMode), INavigationAware and IDestructible.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Prism.Navigation
{
    /// <summary>
    /// Only the New and Back modes exist here, where Prism's enum also has Forward and Refresh.
    /// </summary>
    public enum NavigationMode
    {
        New,
        Back
    }

    public interface INavigationAware
    {
        void OnNavigatedFrom(INavigationParameters parameters);

        void OnNavigatedTo(INavigationParameters parameters);
    }

    public interface IDestructible
    {
        void Destroy();
    }

    public interface INavigationParameters : IEnumerable<KeyValuePair<string, object>>
    {
        object this[string key] { get; }

        void Add(string key, object value);

        bool ContainsKey(string key);

        T GetValue<T>(string key);
    }

    public class NavigationParameters : INavigationParameters
    {
        readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        internal NavigationMode Mode { get; set; }

        public NavigationParameters() { }

        public NavigationParameters(string query)
        {
            foreach (var pair in query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var keyValue = pair.Split(new[] { '=' }, 2);
                Add(Uri.UnescapeDataString(keyValue[0]), keyValue.Length > 1 ? Uri.UnescapeDataString(keyValue[1]) : null);
            }
        }

        public object this[string key]
        {
            get
            {
                foreach (var entry in _entries)
                    if (entry.Key == key) return entry.Value;
                return null;
            }
        }

        public void Add(string key, object value) => _entries.Add(new KeyValuePair<string, object>(key, value));

        public bool ContainsKey(string key) => _entries.Exists(entry => entry.Key == key);

        public T GetValue<T>(string key)
        {
            var value = this[key];
            if (value == null) return default;
            if (value is T typed) return typed;
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)(type.IsEnum ? Enum.Parse(type, value.ToString()) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture));
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static class INavigationParametersExtensions
    {
        public static NavigationMode GetNavigationMode(this INavigationParameters parameters)
            => parameters is NavigationParameters navigationParameters ? navigationParameters.Mode : NavigationMode.New;
    }
}
