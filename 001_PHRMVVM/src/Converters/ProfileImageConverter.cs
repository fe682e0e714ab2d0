/*
 * Chooses the profile image source. A collection of MediaFileUIModel yields the path of its last
 * file, an empty collection or null/empty value yields the "DefaultUser" placeholder, and any
 * other value is passed through unchanged.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using CustomActions.Common;
using Xamarin.Forms;
using PHR_MVVM.Business.Models;
using PHR_MVVM.Helpers;
using PHR_MVVM.Models;

namespace PHR_MVVM.Converters
{
    public class ProfileImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var files = value as ObservableCollection<MediaFileUIModel>;

            if (files != null)
            {
                // The last file is taken as the current profile picture, so an added photo
                // replaces the shown one.
                if (files.Count <= 0)
                    return "DefaultUser";
                return files.LastOrDefault().Path;
            }
            else if (value == null || (value == null ||string.IsNullOrEmpty(value.ToString())))
            {
               return "DefaultUser";
            }
            else
                return value;

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return 0;
        }
    }
}
