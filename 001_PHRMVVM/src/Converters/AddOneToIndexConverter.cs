/*
 * Turns a zero-based position into a one-based label of at least two characters, so index 0 shows
 * as "01" and index 9 as "10", with the digits passed through DateHelper.ConvertNumberToEnglish.
 */
using System;
using System.Globalization;
using CustomActions.Common;
using Xamarin.Forms;

namespace PHR_MVVM.Converters
{
    public class AddOneToIndexConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // System.Convert.ToInt32 turns a null value into 0, so a missing index still yields
            // "01".
            var result = DateHelper.ConvertNumberToEnglish((System.Convert.ToInt32(value) + 1).ToString());
            // Only single-character results get a leading zero; 99 becomes "100" with no padding
            // or truncation.
            if (result.Length < 2)
                result = $@"0{result }";
            return DateHelper.ConvertNumberToEnglish(result);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
