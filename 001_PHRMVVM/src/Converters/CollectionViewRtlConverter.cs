using CustomActions.Common.Cache;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PHR_MVVM.Converters
{
    /// <summary>
    /// The RotationY that mirrors a view for Arabic on iOS (180), as the pages do for their containers; 0 otherwise.
    /// </summary>
    public class CollectionViewRtlConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ApplicationProperties.Language == "ar" && Device.RuntimePlatform == Device.iOS ? 180d : 0d;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
