/*
 * Builds in code the view for one doctor row and returns its root as an object. The nesting is a
 * width-bound ContentView holding a tappable, clipped Frame, which holds a three-column Grid: logo
 * image, name and title labels, and a direction arrow. Item fields such as Logo, DoctorName and
 * TitleRelatedToGender bind against each row's own BindingContext. Width and the tap command come
 * from the enclosing DoctorListPage's BindingContext. Fonts, colours and the arrow glyph come from
 * shared singletons and the current language.
 */
using CustomActions.Common.Cache;
using FFImageLoading.Forms;
using PHR_MVVM.Theme;
using System;
using Xamarin.Forms;

namespace PHR_MVVM.Views.Booking
{
    public partial class DoctorListPage : ContentPage
    {
        private sealed partial class DoctorItemTemplateLoader
        {
            /// <summary>
            /// Each call builds a fresh, independent tree, so every row gets its own controls and
            /// bindings.
            /// </summary>
            internal object LoadDataTemplate ()
            {
                // FindAncestor walks up the visual tree to the DoctorListPage. Bindings using this
                // source read "BindingContext.…" from the page's view model rather than from the
                // row item, and they resolve only once the row sits under that page.
                RelativeBindingSource rootPageSource = new RelativeBindingSource (RelativeBindingSourceMode.FindAncestor, typeof (DoctorListPage));

                ContentView contentView = new ContentView ();
                contentView.SetValue (View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
                // Row width follows the page view model's ProperCollectionViewSize and updates
                // whenever that property raises change notification.
                contentView.SetBinding (VisualElement.WidthRequestProperty, new Binding ("BindingContext.ProperCollectionViewSize", source: rootPageSource));

                Frame frame = new Frame ();
                frame.SetValue (View.MarginProperty, new Thickness (2, 0));
                frame.SetValue (Xamarin.Forms.Layout.PaddingProperty, new Thickness (0));
                frame.SetValue (Frame.CornerRadiusProperty, 6f);
                frame.SetValue (Frame.HasShadowProperty, false);
                frame.SetValue (VisualElement.HeightRequestProperty, 110d);
                // Clipping lets the 6-unit rounded corners also cut the image, which overflows its
                // cell because of its negative margin.
                frame.SetValue (Xamarin.Forms.Layout.IsClippedToBoundsProperty, true);

                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer ();
                tapGestureRecognizer.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.NavigateToDoctorProfileCommand", source: rootPageSource));
                // Path "." passes the row's own data item as the command parameter, so the page
                // command knows which doctor was tapped.
                tapGestureRecognizer.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("."));
                frame.GestureRecognizers.Add (tapGestureRecognizer);

                Grid grid = new Grid ();
                grid.SetValue (View.MarginProperty, new Thickness (0));
                grid.SetValue (Xamarin.Forms.Layout.PaddingProperty, new Thickness (0));
                // Column 0 sizes to the 90-wide image and column 2 to the arrow. The star column
                // takes whatever width remains for the text.
                grid.SetValue (Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter ().ConvertFromInvariantString ("Auto,*,Auto"));
                grid.SetValue (View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);

                CachedImage cachedImage = new CachedImage ();
                cachedImage.SetValue (Grid.ColumnProperty, 0);
                // A margin of -5 on every side makes the image 10 units wider and taller than its
                // cell, so it fills the frame edge to edge.
                cachedImage.SetValue (View.MarginProperty, new Thickness (-5));
                cachedImage.SetValue (CachedImage.AspectProperty, Aspect.Fill);
                cachedImage.SetValue (CachedImage.CacheDurationProperty, TimeSpan.FromDays (30));
                cachedImage.SetBinding (CachedImage.SourceProperty, new Binding ("Logo"));
                cachedImage.SetValue (View.VerticalOptionsProperty, LayoutOptions.Fill);
                cachedImage.SetValue (VisualElement.WidthRequestProperty, 90d);
                grid.Children.Add (cachedImage);

                StackLayout stackLayout = new StackLayout ();
                stackLayout.SetValue (Grid.ColumnProperty, 1);
                stackLayout.SetValue (View.VerticalOptionsProperty, LayoutOptions.Center);

                Label label = new Label ();
                label.SetDynamicResource (VisualElement.StyleProperty, "VisitingDoctorStyle");
                label.SetBinding (Label.TextProperty, new Binding ("DoctorName"));
                label.SetBinding (Label.TextColorProperty, new Binding ("App_Dark_Main", source: XConfig.Instasnce));
                stackLayout.Children.Add (label);

                Label label1 = new Label ();
                label1.SetBinding (Label.FontFamilyProperty, new Binding ("LightFont", source: XFonts.Instasnce));
                // This local FontSize, like the bound FontFamily above, takes precedence over any
                // matching setter in the dynamic style applied next.
                label1.SetValue (Label.FontSizeProperty, Device.GetNamedSize (NamedSize.Small, typeof (Label)));
                label1.SetDynamicResource (VisualElement.StyleProperty, "VisitingDoctorStyle");
                label1.SetBinding (Label.TextProperty, new Binding ("TitleRelatedToGender"));
                stackLayout.Children.Add (label1);
                grid.Children.Add (stackLayout);

                StackLayout stackLayout1 = new StackLayout ();
                stackLayout1.SetValue (Grid.ColumnProperty, 2);
                stackLayout1.SetValue (View.MarginProperty, new Thickness (6, 0));
                stackLayout1.SetValue (View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
                stackLayout1.SetValue (View.VerticalOptionsProperty, LayoutOptions.Center);

                FAControl fAControl = new FAControl ();
                fAControl.SetValue (View.MarginProperty, new Thickness (10));
                fAControl.SetValue (Label.FontSizeProperty, Device.GetNamedSize (NamedSize.Large, typeof (Label)));
                fAControl.SetValue (View.HorizontalOptionsProperty, LayoutOptions.EndAndExpand);
                fAControl.SetValue (Label.TextColorProperty, new Color (0.9960784316062927, 0.8117647171020508, 0.5921568870544434, 1));
                fAControl.SetValue (View.VerticalOptionsProperty, LayoutOptions.Center);

                // The two triggers pick the arrow glyph from the bound language value, one for
                // "ar" and one for "en". For any other value neither setter applies, so the icon
                // keeps no text.
                DataTrigger dataTrigger = new DataTrigger (typeof (FAControl));
                dataTrigger.Binding = new Binding (".", source: ApplicationProperties.Language);
                dataTrigger.Value = "ar";
                Setter setter = new Setter ();
                setter.Property = Label.TextProperty;
                setter.Value = FACodes.AngleLeft;
                dataTrigger.Setters.Add (setter);
                fAControl.Triggers.Add (dataTrigger);

                DataTrigger dataTrigger1 = new DataTrigger (typeof (FAControl));
                dataTrigger1.Binding = new Binding (".", source: ApplicationProperties.Language);
                dataTrigger1.Value = "en";
                Setter setter1 = new Setter ();
                setter1.Property = Label.TextProperty;
                setter1.Value = FACodes.AngleRight;
                dataTrigger1.Setters.Add (setter1);
                fAControl.Triggers.Add (dataTrigger1);

                stackLayout1.Children.Add (fAControl);
                grid.Children.Add (stackLayout1);
                // Children are attached bottom-up. The grid goes into the frame, and the frame
                // into the outer view, which is the only object returned.
                frame.SetValue (ContentView.ContentProperty, grid);
                contentView.SetValue (ContentView.ContentProperty, frame);
                return contentView;
            }
        }
    }
}
