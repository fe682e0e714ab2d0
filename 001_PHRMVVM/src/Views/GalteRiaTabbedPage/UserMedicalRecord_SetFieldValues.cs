/*
 * Part of the UserMedicalRecord page that builds list cells in code. FindStaticResource resolves a
 * resource key, looking first at the page's own resources and then at the application's. Each call
 * to LoadDistinctHeaderTemplate returns a new ViewCell that shows a month and year taken from the
 * cell's binding context. Each call to LoadMedicalHistoryItemTemplate returns a new ViewCell
 * holding a MedicalHistoryItemTemplate whose command is bound to the page. The header cell gets
 * its year converter through FindStaticResource, so that resource must already be registered when
 * a cell is built.
 */
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;
using Xamarin.Forms.Xaml.Internals;
using Xamarin.Forms.Internals;
using Xamarin.Forms;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Lottie.Forms;
using PHR_MVVM.Converters.TimeLineItemConverters;
using PHR_MVVM.DataTemplates;
using PHR_MVVM.CustomComponents;
using PHR_MVVM.CustomControls;
using PHR_MVVM.Effects;
using CustomActions.Common.Translation;
using PHR_MVVM.Theme;
using PHR_MVVM.Views;
using PHR_MVVM.Views.EmptyViews;
using CustomActions;

namespace PHR_MVVM.Views.GalteRiaTabbedPage {
    public partial class UserMedicalRecord : global::PHR_MVVM.Views.BaseContentPage {
        /// <summary>
        /// Page-level resources win when both dictionaries hold the same key; null comes back when
        /// neither holds it.
        /// </summary>
        private object FindStaticResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            // Application.Current is checked before its Resources are read, so the lookup falls
            // through to null instead of throwing when no application is current.
            if (global::Xamarin.Forms.Application.Current != null && global::Xamarin.Forms.Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
    
    public partial class UserMedicalRecord
    {
        /// <summary>
        /// The labels bind to YearMonth.Month and YearMonth.Year with no source, so they read from
        /// whatever object becomes the cell's binding context.
        /// </summary>
        private object LoadDistinctHeaderTemplate()
        {
            var cell = new global::Xamarin.Forms.ViewCell();
            var stackLayout_3 = new global::Xamarin.Forms.StackLayout();
            var label_3 = new global::Xamarin.Forms.Label();
            var label_4 = new global::Xamarin.Forms.Label();
            // A fresh NameScope per cell keeps names registered inside one cell apart from those
            // in every other cell.
            NameScope.SetNameScope(cell, new NameScope());
            stackLayout_3.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0.0, 0.0, 0.0, 0.0));
            stackLayout_3.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(10.0, 0.0, 10.0, 10.0));
            stackLayout_3.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 30.0);
            stackLayout_3.SetValue(global::Xamarin.Forms.StackLayout.OrientationProperty, global::Xamarin.Forms.StackOrientation.Horizontal);
            stackLayout_3.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
            // The -3 bottom margin lets the month label reach 3 units past its slot toward the
            // lower edge of the 30-unit-high row.
            label_3.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0.0, 0.0, 0.0, -3.0));
            // The font family is bound to the shared XFonts.Instasnce object rather than set once,
            // so it tracks that object's ExtraBoldFont value.
            label_3.SetBinding(global::Xamarin.Forms.Label.FontFamilyProperty, new global::Xamarin.Forms.Binding("ExtraBoldFont", source: XFonts.Instasnce));
            label_3.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("22"));
            label_3.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("YearMonth.Month"));
            // A fixed RGBA color is given as components between 0 and 1, with alpha 1.0 for full
            // opacity.
            label_3.SetValue(global::Xamarin.Forms.Label.TextColorProperty, new Xamarin.Forms.Color(0.011764706112444401, 0.36078432202339172, 0.67450982332229614, 1.0));
            label_3.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
            label_3.SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
            stackLayout_3.Children.Add(label_3);
            label_4.SetBinding(global::Xamarin.Forms.Label.FontFamilyProperty, new global::Xamarin.Forms.Binding("MediumFont", source: XFonts.Instasnce));
            label_4.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("12"));
            label_4.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, LayoutOptions.Start);
            // If the converter resource is missing, FindStaticResource returns null and the "as"
            // cast yields null, so the year is shown without conversion.
            label_4.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("YearMonth.Year", converter: FindStaticResource("EnglishNumbersToArabicConverter") as global::Xamarin.Forms.IValueConverter));
            label_4.SetValue(global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.Black);
            label_4.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.EndAndExpand);
            label_4.SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("End"));
            stackLayout_3.Children.Add(label_4);
            cell.View = stackLayout_3;
            return cell;
        }
        
    }
    
    public partial class UserMedicalRecord
    {
        /// <summary>
        /// The 6-unit bottom margin leaves a gap below each item in the list.
        /// </summary>
        private object LoadMedicalHistoryItemTemplate()
        {
            var cell = new global::Xamarin.Forms.ViewCell();
            var medicalHistoryItemTemplate_1 = new global::PHR_MVVM.DataTemplates.MedicalHistoryItemTemplate();
            NameScope.SetNameScope(cell, new NameScope());
            medicalHistoryItemTemplate_1.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0.0, 0.0, 0.0, 6.0));
            // The command comes from the BindingContext of the element named RootPage, not from
            // the item's own context, so every item shares the page's NavigateCardResultCommand.
            medicalHistoryItemTemplate_1.SetBinding(PHR_MVVM.DataTemplates.MedicalHistoryItemTemplate.DT_ItemCommandProperty, new global::Xamarin.Forms.Binding("BindingContext.NavigateCardResultCommand", source: this.FindByName<object>("RootPage")));
            cell.View = medicalHistoryItemTemplate_1;
            return cell;
        }
    }
}
