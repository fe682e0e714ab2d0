// Stands in for Xamarin.Essentials off a phone: MainThread, through the Xamarin.Forms platform's main loop.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        public static Task InvokeOnMainThreadAsync(Action action)
        {
            if (Device.IsInvokeRequired)
                return Device.InvokeOnMainThreadAsync(action);
            action();
            return Task.CompletedTask;
        }
    }
}
