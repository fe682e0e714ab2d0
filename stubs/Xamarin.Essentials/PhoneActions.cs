// Stands in for the phone's other apps (browser, dialler, share sheet, maps): what the app handed to them, in order.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class PhoneActions
    {
        static readonly List<string> entries = new List<string>();

        /// <summary>Raised with each hand-over, e.g. "opened https://...", "dialled 19000", "shared ...".</summary>
        public static event Action<string> Recorded;

        public static IReadOnlyList<string> Entries
        {
            get { lock (entries) return entries.ToArray(); }
        }

        internal static Task Record(string entry)
        {
            lock (entries) entries.Add(entry);
            Recorded?.Invoke(entry);
            return Task.CompletedTask;
        }
    }
}
