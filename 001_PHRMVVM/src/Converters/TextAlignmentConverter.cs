namespace PHR_MVVM.Converters
{
    using PHR_MVVM.Helpers ;
    using Xamarin.Forms;

    /// <summary>
    /// TextAlignmentConverter a value converter to set the text alignment based on the language.
    /// </summary>
    internal class TextAlignmentConverter :  IValueConverter
    {
        /// <summary>
        /// Converts the value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>TextAlignment.</returns>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any non-string value, including a number boxed as int, gives null here, so the
            // binding falls back to its own default alignment.
            var text = value as string;

            if (text == null)
            {
                return null;
            }

            // Both checks run on the whole text, and the language tests compare only the exact
            // codes "ar" and "en"; any other code never matches the language clauses.
            var isRtl = GeneralHelpers.IsRtl(text);
            var isNumber = GeneralHelpers.IsNumber(text);

            // Every branch also requires Android, so on other platforms the converter always
            // returns null. Numeric text on Android is always aligned Start, whatever the
            // language.
            if ((isRtl && CustomActions.Common.Cache.ApplicationProperties.Language == "ar" && Device.RuntimePlatform == "Android" && !isNumber) || (!isRtl && CustomActions.Common.Cache.ApplicationProperties.Language == "en" && Device.RuntimePlatform == "Android" && !isNumber) || (isNumber && Device.RuntimePlatform == "Android"))
            {
                return TextAlignment.Start;
            }
            else if ((!isRtl && CustomActions.Common.Cache.ApplicationProperties.Language == "en" && Device.RuntimePlatform == "Android" && !isNumber) || (isRtl && CustomActions.Common.Cache.ApplicationProperties.Language == "ar" && Device.RuntimePlatform == "Android" && !isNumber) || (!isNumber && Device.RuntimePlatform == "Android"))
            {
                // On Android every non-numeric string that missed the first branch lands here, so
                // the last clause alone decides it.
                return TextAlignment.End;
            }
            else
            {
                 // Reached only off Android; the null leaves the control's own alignment in place.
                 return null ;
            }

        }

        /// <summary>
        /// Converts the back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>TextAlignment.</returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
