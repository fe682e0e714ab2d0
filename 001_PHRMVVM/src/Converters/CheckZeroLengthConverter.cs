using System;
using System.Globalization;
using Xamarin.Forms;

namespace PHR_MVVM.Converters
{
    /// <summary>
    /// True when there is nothing to show: no value, empty text or a zero amount; false otherwise.
    /// </summary>
    public class CheckZeroLengthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = System.Convert.ToString(value, CultureInfo.InvariantCulture);
            return string.IsNullOrEmpty(text) || (double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out var number) && number == 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
