/*
 * Returns true only when ApplicationProperties.Language is "ar", and false for every other
 * language. The bound value and parameter are ignored. The Android branch gives the same answers
 * as the general check below, so the result does not depend on the platform.
 */
using System;
using System.Globalization;
using CustomActions.Common;
using CustomActions.Common.Cache;
using Xamarin.Forms;

namespace PHR_MVVM.Converters
{
    class ShowHighLightBaseOnLang : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                if (ApplicationProperties.Language == "ar")
                    return true;

                if (ApplicationProperties.Language == "en")
                    return false;
            }

            // Any language other than "ar", including unset or unknown values, shows no highlight.
            if (ApplicationProperties.Language == "ar")
                return true;

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
