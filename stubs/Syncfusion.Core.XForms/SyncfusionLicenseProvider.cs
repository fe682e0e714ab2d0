// Stands in for Syncfusion.Licensing: the key the app registers is recorded; it unlocks nothing.
using System.Collections.Generic;

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        static readonly List<string> keys = new List<string>();

        /// <summary>The keys registered so far, in order.</summary>
        public static IReadOnlyList<string> RegisteredKeys
        {
            get { lock (keys) return keys.ToArray(); }
        }

        public static void RegisterLicense(string licenseKey)
        {
            lock (keys) keys.Add(licenseKey);
        }
    }
}
