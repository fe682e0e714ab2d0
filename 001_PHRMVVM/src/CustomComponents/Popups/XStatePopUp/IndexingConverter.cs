using Xamarin.Forms;

namespace PHR_MVVM.CustomComponents.Popups.XStatePopUp
{
    /// <summary>
    /// Numbers a step by its own StepOrder, as a localized digit plus "- " and its title,
    /// for example "1- item".
    /// </summary>
    class IndexingConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is StepModel step)
            {
                return CustomActions.Common.DateHelper.ConvertNumberToArabic(step.StepOrder.ToString()) + "- " + step.Title;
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
