/*
 * Formats a 24-hour "HH:mm" string as a 12-hour time with an AM/PM designator, for example " 14:05
 * " becomes "02:05 PM". Arabic digits are used when ApplicationProperties.Language is "ar". On any
 * failure it shows an alert with the raw value and the error message, and returns null.
 */
using System;
using System.Globalization;
using CustomActions.Common;
using CustomActions.Common.Cache;
using Xamarin.Forms;

namespace PHR_MVVM.Converters
{
    public class EnglishTimeSpanToArabicConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value == null)
                    return null;

                // This assigns CultureInfo.CurrentCulture for the current thread, not just for
                // this call. The fresh DateTimeFormatInfo uses culture-independent patterns, so
                // "tt" renders "AM"/"PM" in both languages.
                if (ApplicationProperties.Language == "ar")
                    CultureInfo.CurrentCulture = new CultureInfo(@"ar") { DateTimeFormat = new DateTimeFormatInfo() };
                else
                    CultureInfo.CurrentCulture = new CultureInfo(@"en") { DateTimeFormat = new DateTimeFormatInfo() };
                    

                // The input must contain at least hours and minutes separated by ':'; extra parts
                // such as seconds are ignored. A missing minutes part throws
                // IndexOutOfRangeException, which the catch block handles.
                string[] hmfrmt = ((string)value).Trim().Split(':');
                TimeSpan ResultingTime = new TimeSpan(int.Parse(hmfrmt[0]), int.Parse(hmfrmt[1]), 0);
                // Adding the span to today's midnight yields a DateTime that can be formatted.
                // Hours of 24 or more roll into a later day, and only the time of day is shown.
                DateTime dt = DateTime.Today.Add(ResultingTime);

                var displayName = dt.ToString(@"hh:mm tt");


                // Only the digits are converted to Arabic numerals; the AM/PM text stays as
                // formatted.
                if (ApplicationProperties.Language == "ar")
                    displayName = DateHelper.ConvertNumberToArabic(displayName);

                return displayName;
            }
            catch (Exception ex)
            {
                // DisplayAlert is not awaited, so the converter returns null at once while the
                // alert is still open.
                App.Current.MainPage.DisplayAlert(value?.ToString(), ex.Message.ToString(), "cancel");
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
