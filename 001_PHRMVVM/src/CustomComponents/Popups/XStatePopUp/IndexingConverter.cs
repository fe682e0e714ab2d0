using Xamarin.Forms;

namespace PHR_MVVM.CustomComponents.Popups.XStatePopUp
{
    /// <summary>
    /// Numbers items in the order Convert is called, as a localized digit plus "- " and the value,
    /// for example "1- item".
    /// </summary>
    class IndexingConverter : IValueConverter
    {
        /// <summary>
        /// The count lives in the converter instance and is never reset, so reusing the converter
        /// or re-rendering items keeps counting upward from the last value.
        /// </summary>
        private int count;
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                count++;

                return CustomActions.Common.DateHelper.ConvertNumberToArabic(count.ToString()) + "- " + value.ToString();
            }
            return null;
        }

        /// <summary>
        /// Converting back always yields 0, whatever the input.
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return 0;
        }
    }
}
