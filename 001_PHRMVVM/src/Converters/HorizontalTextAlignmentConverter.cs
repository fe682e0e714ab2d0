/*
 * Chooses a Label's horizontal TextAlignment from the converter parameter and the bound text.
 * "End" and "Center" are passed through. "Start" is flipped to End for particular combinations of
 * UI language, text script, numeric content and platform, so that text lines up with the
 * right-to-left layout.
 */
using System;
using Xamarin.Forms;
using PHR_MVVM.Helpers;
using CustomActions.Common;
using CustomActions.Common.Cache;

namespace PHR_MVVM.Converters
{
    class HorizontalTextAlignmentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The parameter must be a string or null; the cast throws for any other type. A
            // missing parameter means "Start".
            var align = (string)parameter;
            if (align == null)
                align = "Start";

            var text = value as string;
            // A non-string value returns null, which leaves the alignment unresolved.
            if (text == null)
                return null;

            var isRtl = text.IsRtl();
            var isNumber = text.IsNumber();

            switch (align)
            {
                case "Start":
                    // End is returned on iOS for right-to-left non-numeric text in the English UI,
                    // and for most text in the Arabic UI except numeric left-to-right text. On
                    // Android, End is returned only for non-numeric left-to-right text in the
                    // Arabic UI. For example, the Arabic UI on iOS with text "123" (numeric, not
                    // RTL) stays Start.
                    if ((isRtl && !isNumber && ApplicationProperties.Language == "en" && Device.RuntimePlatform == Device.iOS)
                        || (ApplicationProperties.Language == "ar" && !isNumber && !isRtl && Device.RuntimePlatform == Device.iOS) 
                        || (ApplicationProperties.Language == "ar" && isNumber && isRtl && Device.RuntimePlatform == Device.iOS) 
                        || (ApplicationProperties.Language == "ar" && !isNumber && isRtl && Device.RuntimePlatform == Device.iOS) 
                        || (ApplicationProperties.Language == "ar" && !isNumber && !isRtl && Device.RuntimePlatform == Device.Android))
                        return TextAlignment.End;
                    else if(ApplicationProperties.Language == "ar" && isNumber && !isRtl && Device.RuntimePlatform == Device.iOS)
                        return TextAlignment.Start;
                    else
                        return TextAlignment.Start;
                case "End":
                    return TextAlignment.End;
                case "Center":
                    return TextAlignment.Center;
                // Any unrecognised parameter centres the text.
                default:
                    return TextAlignment.Center;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
