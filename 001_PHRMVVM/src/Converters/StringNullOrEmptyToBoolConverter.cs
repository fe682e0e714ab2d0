using System;
using System.Globalization;
using Xamarin.Forms;

namespace PHR_MVVM.Converters
{
    /// <summary>
    /// True when the value is null or its text is empty.
    /// </summary>
    public class StringNullOrEmptyToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.IsNullOrEmpty(value?.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
