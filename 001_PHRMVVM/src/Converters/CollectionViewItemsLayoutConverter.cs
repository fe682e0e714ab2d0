/*
 * Chooses the CollectionView items layout for a TimelineCategoryUIModel card. It checks
 * attachments first and then LabTable, the same order that CardResultItemSourceConverter uses to
 * pick the items, so the layout matches the content. Attachments get a three-column vertical grid,
 * lab rows get a single vertical column, and anything else gets a horizontal grid with a span of
 * 3.
 */
using CustomActions.Common.Cache;
using PHR_MVVM.Business.Models;
using PHR_MVVM.Models.InnerPage;
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace PHR_MVVM.Converters
{
    class CollectionViewItemsLayoutConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                if (value is TimelineCategoryUIModel source)
                {
                    if (source.attachments.Any())
                        return new GridItemsLayout(3, ItemsLayoutOrientation.Vertical) { HorizontalItemSpacing = 10 };

                    if(source.LabTable != null && source.LabTable.Any())
                        return new GridItemsLayout(1, ItemsLayoutOrientation.Vertical) { VerticalItemSpacing = 0 };

                }
            }

            // This fallback also applies to non-model values and to models with no attachments and
            // no lab rows.
            return new GridItemsLayout(3, ItemsLayoutOrientation.Horizontal) { HorizontalItemSpacing = 10 };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
