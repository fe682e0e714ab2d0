namespace PHR_MVVM.Converters.TimeLineItemConverters
{
    using CommonEnums = CustomActions.Common ;
    using Xamarin.Forms;

    /// <summary>
    /// TimeLineImagesConverter a value converter to get images based on ObjectType.
    /// </summary>
    internal class TimeLineImagesConverter : IValueConverter
    {
        /// <summary>
        /// Converts the value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Keeps only the text after the last space, so "a b.png" gives "b.png", and a value
            // without spaces is kept whole. A null value gives null.
            string validate = value?.ToString().Substring(value.ToString().LastIndexOf(' ') + 1);

            // Built from the enum name plus ".png", lower-cased, so the comparison only matches an
            // all-lowercase file name.
            var convert = $"{CommonEnums . CategoriesEnum . MEDICATIONADMINISTRATION}.png".ToLower();

            if (validate == null)
            {
                return null;
            }
            else if (validate == convert)
            {
                // The medication-administration image is swapped for the diagnose image; the
                // returned name has no extension.
                return "diagnose";
            }
            else
            {
                // All other values pass through unchanged, including the full original string with
                // its spaces.
                return value;
            }
        }

        /// <summary>
        /// Converts the back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <exception cref="System.NotImplementedException"></exception>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
