// Stands in for Xam.Plugin.TabView: the selection event args, and the tab item contract and observable base its models use.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Xam.Plugin.TabView
{
    public class TabItemSelectedEventArgs : EventArgs
    {
    }
}

namespace Neemacademy.CustomControls.Xam.Plugin.TabView
{
    public interface ITabViewControlTabItem
    {
        string TabViewControlTabItemTitle { get; set; }

        ImageSource TabViewControlTabItemIconSource { get; set; }

        void TabViewControlTabItemFocus();
    }

    public abstract class ObservableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }
}
