using CustomActions.Common;
using CustomActions.Common.Translation.Resx;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PHR_MVVM.Converters
{
    /// <summary>
    /// A price of 0 is shown as "Free"; any other price as its number, in Arabic digits when the app is in Arabic.
    /// </summary>
    public class ZeroPriceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;
            if (System.Convert.ToDouble(value, CultureInfo.InvariantCulture) == 0)
                return Resource.Free;
            return DateHelper.ConvertNumberToArabic(System.Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
