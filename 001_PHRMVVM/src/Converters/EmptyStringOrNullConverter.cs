/*
 * Converts any value to a bool that is true only when its text is non-null and has at least one
 * non-whitespace character. For example, null, "" and "   " all give false. ConvertBack always
 * returns true.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PHR_MVVM.Converters
{
    public class EmptyStringOrNullConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var str = value?.ToString();
            // IsNullOrWhiteSpace already returns true for null and empty strings, so it alone
            // decides the result.
            if (!string.IsNullOrEmpty(str) && !string.IsNullOrWhiteSpace(str))
            {
                return true;
            }

            return false;
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return true;
        }
    }
}
