// Stands in for Xamarin.Essentials off a phone: Launcher, Browser, PhoneDialer, Share and Map hand their request to
// PhoneActions, which records it.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        SystemPreferred,
        External
    }

    public enum NavigationMode
    {
        None,
        Default,
        Bicycling,
        Driving,
        Transit,
        Walking
    }

    public static class Launcher
    {
        /// <summary>
        /// Records the URI instead of opening it, so nothing outside the process is launched.
        /// </summary>
        public static Task OpenAsync(string uri) => PhoneActions.Record("opened " + uri);
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri) => OpenAsync(uri, BrowserLaunchMode.SystemPreferred);

        /// <summary>
        /// The launch mode is ignored here, while Xamarin.Essentials uses it to choose the in-app
        /// or the external browser; both overloads only record "opened" plus the URI.
        /// </summary>
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode) => PhoneActions.Record("opened " + uri);
    }

    public static class PhoneDialer
    {
        public static void Open(string number) => PhoneActions.Record("dialled " + number);
    }

    public class ShareFile
    {
        public ShareFile(string fullPath) => FullPath = fullPath;

        public string FullPath { get; }
    }

    public class ShareFileRequest
    {
        public string Title { get; set; }

        public ShareFile File { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(string text) => PhoneActions.Record("shared " + text);

        public static Task RequestAsync(ShareFileRequest request) => PhoneActions.Record("shared file " + request.File.FullPath);
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }

    public class MapLaunchOptions
    {
        public NavigationMode NavigationMode { get; set; }
    }

    public static class Map
    {
        public static Task OpenAsync(Location location, MapLaunchOptions options) =>
            PhoneActions.Record(FormattableString.Invariant($"opened map at {location.Latitude},{location.Longitude} ({options.NavigationMode})"));
    }
}
