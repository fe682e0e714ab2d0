using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CustomActions.Common
{
    public static class Helpers
    {
        /// <summary>Copies the items into a new collection; null gives null.</summary>
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> items) =>
            items == null ? null : new ObservableCollection<T>(items);
    }
}
