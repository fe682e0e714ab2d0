using CustomActions.Common;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PHR_MVVM.Converters
{
    /// <summary>
    /// Shows a number (or any text) with Arabic-Indic digits when the app is in Arabic; null gives null.
    /// </summary>
    public class EnglishNumbersToArabicConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DateHelper.ConvertNumberToArabic(value?.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DateHelper.ConvertNumberToEnglish(value?.ToString());
        }
    }
}
