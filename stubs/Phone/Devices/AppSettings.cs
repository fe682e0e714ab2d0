// Stands in for the native IAppSettings (opens the phone's settings for the app): records and prints the call.
using System;
using PHR_MVVM.Interfaces;

namespace Phone
{
    public sealed class AppSettings : IAppSettings
    {
        public int Opened { get; private set; }

        public void OpenAppSettings()
        {
            Opened++;
            Console.WriteLine("[phone] the app's settings are opened");
        }
    }
}
