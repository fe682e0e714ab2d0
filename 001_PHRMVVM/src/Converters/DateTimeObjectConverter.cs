using CustomActions.Common;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PHR_MVVM.Converters
{
    /// <summary>
    /// Shows a date (a DateTime or a date text) in the format given as parameter, written like
    /// 'DD MMM YYYY', with month names and digits in the app language.
    /// </summary>
    public class DateTimeObjectConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime date;
            if (value is DateTime dateTime)
                date = dateTime;
            else if (value == null || !DateTime.TryParse(value.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return null;
            var format = (parameter?.ToString() ?? "DD MMM YYYY").Replace("DD", "dd").Replace("YYYY", "yyyy");
            return DateHelper.ConvertStringEnglishDateToArabic(date.ToString(format, CultureInfo.InvariantCulture));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
