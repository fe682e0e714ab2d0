/*
 * Builds in code the card for one risk-assessment section. Colors come from page or application
 * resources. Bindings without a source resolve against the section item. Tapping the colored
 * header sends that item to the page's ExpandSectionCommand. The item's IsExpand value both flips
 * the chevron and shows or hides the details, which hold a title and a list of advices.
 */
using PHR_MVVM.Theme;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.RiskAssessment
{
    public partial class ResultOfAssessmentPage : ContentPage
    {
        /// <summary>
        /// The page's own dictionary is checked before the application's, so a page-level key
        /// overrides an application key with the same name. Returns null when neither dictionary
        /// has the key.
        /// </summary>
        private object GetResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        /// <summary>
        /// A missing key, or a resource that is not a Color, yields Color.Default instead of
        /// throwing.
        /// </summary>
        private Color GetColor(string key)
        {
            return GetResource(key) is Color color ? color : Color.Default;
        }

        /// <summary>
        /// Its object-returning, parameterless signature matches the Func&lt;object&gt; that a
        /// DataTemplate accepts, so each call builds a fresh, unshared visual tree for one section.
        /// </summary>
        private object CreateSectionItem()
        {
            var root = new StackLayout();

            var sectionFrame = new Frame
            {
                Padding = new Thickness(0),
                BackgroundColor = GetColor("White"),
                BorderColor = GetColor("FrameBorderOp20"),
                CornerRadius = 6f,
                HasShadow = false
            };

            var sectionLayout = new StackLayout { Padding = new Thickness(0) };

            var headerFrame = new Frame
            {
                Margin = new Thickness(0),
                Padding = new Thickness(15, 5),
                CornerRadius = 6f,
                HasShadow = false
            };
            headerFrame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("SectionFrameColor"));

            var headerGrid = new Grid
            {
                ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("20,*,15")
            };

            var tap = new TapGestureRecognizer();
            // The command is read from the page's binding context through RootPage, while "."
            // passes the section item itself as the parameter, so the command receives the section
            // it must toggle.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ExpandSectionCommand", source: RootPage));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            headerGrid.GestureRecognizers.Add(tap);

            var sectionImage = new Image();
            Grid.SetColumn(sectionImage, 0);
            sectionImage.SetBinding(Image.SourceProperty, new Binding("SectionImage"));
            headerGrid.Children.Add(sectionImage);

            var degreeLabel = new Label
            {
                FontSize = 18,
                TextColor = GetColor("White")
            };
            Grid.SetColumn(degreeLabel, 1);
            degreeLabel.SetBinding(Label.FontFamilyProperty, new Binding("SemiBoldFont", source: XFonts.Instasnce));
            degreeLabel.SetBinding(Label.TextProperty, new Binding("SectionDegree"));
            headerGrid.Children.Add(degreeLabel);

            var chevron = new FAControl
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Text = FACodes.ChevronDown,
                TextColor = GetColor("White"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(chevron, 2);
            chevron.FontSize = Device.GetNamedSize(NamedSize.Small, chevron);
            // When IsExpand matches "true", the setter replaces the chevron text with ChevronUp.
            // When the trigger stops matching, the ChevronDown text set above returns.
            var expandedTrigger = new DataTrigger(typeof(FAControl))
            {
                Binding = new Binding("IsExpand"),
                Value = "true"
            };
            expandedTrigger.Setters.Add(new Setter { Property = Label.TextProperty, Value = FACodes.ChevronUp });
            chevron.Triggers.Add(expandedTrigger);
            headerGrid.Children.Add(chevron);

            headerFrame.Content = headerGrid;
            sectionLayout.Children.Add(headerFrame);

            var detailsLayout = new StackLayout { Padding = new Thickness(15, 10) };
            // The same IsExpand value drives the chevron trigger, so the body's visibility and the
            // arrow direction change together.
            detailsLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsExpand"));

            var titleLabel = new Label
            {
                FontSize = 12,
                TextColor = GetColor("CancelLabel")
            };
            titleLabel.SetBinding(Label.FontFamilyProperty, new Binding("BoldFont", source: XFonts.Instasnce));
            // The "title" and "advices" paths are case-sensitive and must match the section item's
            // property names exactly, or the fields stay empty.
            titleLabel.SetBinding(Label.TextProperty, new Binding("title"));
            detailsLayout.Children.Add(titleLabel);

            var advicesLayout = new StackLayout();
            advicesLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("advices"));
            // AdviceTemplate's LoadDataTemplate builds the view for each advice, and this page is
            // passed to it through its root member.
            BindableLayout.SetItemTemplate(advicesLayout, new DataTemplate(new Templates.AdviceTemplate { root = this }.LoadDataTemplate));
            detailsLayout.Children.Add(advicesLayout);

            sectionLayout.Children.Add(detailsLayout);
            sectionFrame.Content = sectionLayout;
            root.Children.Add(sectionFrame);

            return root;
        }
    }
}
