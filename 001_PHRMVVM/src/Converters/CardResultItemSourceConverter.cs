/*
 * Picks the item list that a result card's CollectionView displays from a TimelineCategoryUIModel.
 * Attachments win over lab rows. Any other value, or a model with neither, gets an empty list, so
 * the view never receives null. CollectionViewItemsLayoutConverter checks the same two collections
 * in the same order to choose the matching layout.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CustomActions.Common.Cache;
using PHR_MVVM.Business.Models;
using PHR_MVVM.Models.InnerPage;
using Xamarin.Forms;

namespace PHR_MVVM.Converters
{
    class CardResultItemSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                if (value is TimelineCategoryUIModel source)
                {
                    // Attachments are tested first, so a model holding both attachments and lab
                    // rows shows only the attachments.
                    if (source.attachments.Any())
                        return source.attachments;

                    // LabTable may be null, so it is null-checked before Any.
                    if (source.LabTable != null && source.LabTable.Any())
                        return source.LabTable;
                }
            }

            // A new empty list is returned on every fallback call rather than a shared instance.
            return new List<object>();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
