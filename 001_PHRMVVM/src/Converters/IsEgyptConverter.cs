using System;
using System.Globalization;
using CustomActions.Common.Cache;
using Xamarin.Forms;

namespace PHR_MVVM.Converters
{
    /// <summary>
    /// True when the chosen country is Egypt, whatever the bound value (the emergency service is offered there).
    /// </summary>
    public class IsEgyptConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ApplicationProperties.Location == "egypt";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
