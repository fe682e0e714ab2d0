/*
 * Supplies an icon code to XAML and swaps the left and right chevrons when the app language is
 * Arabic, so arrows point the right-to-left way. The icon comes from the static XIcon rather than
 * from the markup, so XIcon must be set before the extension is evaluated.
 */
using System;
using CustomActions.Common.Cache;
using CustomActions.Common.Config;
using PHR_MVVM.Models;
using PHR_MVVM.Theme;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.MarkupExtensions
{
    [ContentProperty("Source")]
    [AcceptEmptyServiceProvider]
    class IconsExtension : IMarkupExtension<string>
    {
        /// <summary>
        /// Static, so every use of the extension reads the same value, and each evaluation returns
        /// whatever was assigned last.
        /// </summary>
        public static string XIcon { get; set; }

        public string ProvideValue(IServiceProvider serviceProvider)
        {
            // Null, empty or non-Arabic input is returned unchanged. Example: with language "ar"
            // and XIcon set to FACodes.ChevronRight, the result is FACodes.ChevronLeft.
            if (XIcon!=null && XIcon!="" && ApplicationProperties.Language == "ar")
            {
                if (XIcon== FACodes.ChevronRight)
                {
                    return FACodes.ChevronLeft;

                }
                else if (XIcon== FACodes.ChevronLeft)
                {
                    return FACodes.ChevronRight;

                }
                else if (XIcon == FACodes.ChevronRight)
                {
                    return FACodes.ChevronLeft;

                }
                else if (XIcon == FACodes.ChevronLeft)
                {
                    return FACodes.ChevronRight;

                }else if (XIcon == FACodes.ChevronRight)
                {
                    return FACodes.ChevronLeft;

                }
                else if (XIcon == FACodes.ChevronLeft)
                {
                    return FACodes.ChevronRight;

                }

                return XIcon;
            }
            return XIcon;
            
        }

        /// <summary>
        /// Entry point that XAML can call without the type; it forwards to the string version.
        /// </summary>
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return (this as IMarkupExtension<string>).ProvideValue(serviceProvider);
        }
    }
}
