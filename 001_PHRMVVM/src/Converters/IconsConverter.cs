/*
 * Mirrors directional chevron icon glyphs for the Arabic UI. When ApplicationProperties.Language
 * is "ar", FACodes.ChevronRight and FACodes.ChevronLeft are swapped so arrows point the reading
 * direction. Every other glyph, and every glyph in other languages, passes through as text. A null
 * value returns an empty string.
 */
using System;
using PHR_MVVM.Theme;
using Xamarin.Forms;
using CustomActions.Common;
using CustomActions.Common.Cache;

namespace PHR_MVVM.Converters
{
    class IconsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // The value is turned into its string form, so non-string values compare by their
                // ToString output against the FACodes glyphs.
                var text = value?.ToString();

                if (ApplicationProperties.Language == "ar")
                {
                    // Only exact matches are swapped; other arrow glyphs are returned unchanged
                    // even in Arabic.
                    if (text == FACodes.ChevronRight)
                    {   
                        return FACodes.ChevronLeft;
                    }
                    else if (text == FACodes.ChevronLeft)
                    {
                        return FACodes.ChevronRight;
                    }
                    else
                    {
                        return text;
                    }
                }

                return text;
            }

            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
