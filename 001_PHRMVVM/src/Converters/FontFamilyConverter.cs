/*
 * Maps a font weight name, passed as the converter parameter, to a Montserrat font family for the
 * bound text. The Arabic Montserrat set is used when the text is right-to-left, and the Latin set
 * otherwise. The choice depends on the text itself, not the UI language; the language only has to
 * be "en" or "ar", or the result is null. Android receives the "file.ttf#Name" form that
 * Xamarin.Forms uses for bundled font files, while other platforms get the plain family name.
 * Unknown weights are logged to the console and return null.
 */
using System;
using Xamarin.Forms;
using PHR_MVVM.Helpers;
using CustomActions.Common;
using CustomActions.Common.Cache;

namespace PHR_MVVM.Converters
{
    class FontFamilyConverter : IValueConverter
    {
        
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        { 
            // Five Arabic families are listed here, but seven weight names are accepted, so
            // several weights share a family below.
            var montserratArabicThin = "Montserrat-Arabic-Thin";
            var montserratArabicLight = "Montserrat-Arabic-Light";
            var montserratArabicRegular = "Montserrat-Arabic-Regular";
            var montserratArabicMedium = "Montserrat-Arabic-Medium";
            var montserratArabicBold = "Montserrat-Arabic-Bold";

            var montserratThin = "Montserrat-Thin";
            var montserratMedium = "Montserrat-Medium";
            var montserratLight = "Montserrat-Light";
            var montserratRegular = "Montserrat-Regular";
            var montserratSemiBold = "Montserrat-SemiBold";
            var montserratBold = "Montserrat-Bold";
            var montserratExtraBold = "Montserrat-ExtraBold";

            // Non-string values, including null, return null so the control keeps its default
            // font.
            var text = value as string;
            if (text == null)
                return null;

            // Script detection comes from the IsRtl extension on the string itself. A Latin label
            // inside the Arabic UI therefore still gets the Latin font, and an Arabic label inside
            // the English UI gets the Arabic font.
            var isRtl = text.IsRtl();
            var isNumber = text.IsNumber();

            // The language test only limits matches to "en" or "ar"; within those two languages,
            // the script alone selects the family.
            if((isRtl &&  ApplicationProperties.Language == "en")|| (isRtl && ApplicationProperties.Language == "ar"))
            {
                // The parameter is matched against string constants; a non-string parameter or
                // null falls to the default branch.
                switch (parameter)
                {
                    case "Thin":
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            // On Android, "Montserrat-Arabic-Thin" becomes
                            // "Montserrat-Arabic-Thin.ttf#Montserrat-Arabic-Thin", that is, the
                            // file name plus the family name.
                            return montserratArabicThin + ".ttf#"+montserratArabicThin;
                        }
                        return montserratArabicThin;
                    case "Light":
                        if (Device.RuntimePlatform == Device.Android) 
                        {
                            return montserratArabicLight + ".ttf#" + montserratArabicLight;
                        }
                        return montserratArabicLight;
                    // In the Arabic set, the weights are shifted: Medium uses the Regular font,
                    // SemiBold and Bold both use the Medium font, and ExtraBold uses the Bold
                    // font.
                    case "Medium":
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            return montserratArabicRegular + ".ttf#" + montserratArabicRegular;
                        }
                        return montserratArabicRegular;
                    case "Regular":
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            return montserratArabicRegular + ".ttf#" + montserratArabicRegular;
                        }
                        return montserratArabicRegular;
                    case "SemiBold":
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            return montserratArabicMedium + ".ttf#" + montserratArabicMedium;
                        }
                        return montserratArabicMedium;
                    case "Bold":
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            return montserratArabicMedium + ".ttf#" + montserratArabicMedium;
                        }
                        return montserratArabicMedium;
                    case "ExtraBold":
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            return montserratArabicBold + ".ttf#" + montserratArabicBold;
                        }
                        return montserratArabicBold;
                    default:
                        Console.WriteLine("-------------------------------------------------------------------");
                        Console.WriteLine("---------FontSize Dose Not Supported ----------");
                        Console.WriteLine("-------------------------------------------------------------------");
                        return null;
                }
            }
            else if ((!isRtl && ApplicationProperties.Language == "ar") || (!isRtl && ApplicationProperties.Language == "en"))
            {
                switch (parameter)
                {
                    case "Thin":
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            return montserratThin + ".ttf#" + montserratThin;
                        }
                        return montserratThin;
                    case "Light":
                        if (Device.RuntimePlatform == Device.Android) 
                        {
                            return montserratLight + ".ttf#" + montserratLight;
                        }
                        return montserratLight;
                    case "Medium":
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            return montserratMedium + ".ttf#" + montserratMedium;
                        }
                        return montserratMedium;
                    case "Regular":
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            return montserratRegular + ".ttf#" + montserratRegular;
                        }
                        return montserratRegular;
                    case "SemiBold":
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            return montserratSemiBold + ".ttf#" + montserratSemiBold;
                        }
                        return montserratSemiBold;
                    case "Bold":
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            return montserratBold + ".ttf#" + montserratBold;
                        }
                        return montserratBold;
                    case "ExtraBold":
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            return montserratExtraBold + ".ttf#" + montserratExtraBold;
                        }
                        return montserratExtraBold;
                    default:
                        Console.WriteLine("-------------------------------------------------------------------");
                        Console.WriteLine("---------FontSize Dose Not Supported ----------");
                        Console.WriteLine("-------------------------------------------------------------------");
                        return null;
                }
            }
            else
            {
                // Reached only when the language is neither "en" nor "ar", whatever the script of
                // the text.
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
