/*
 * Builds a reminder card in code: a record-type icon, bound detail rows, a rotated "Endless" tag,
 * and a tap that passes the item to DT_ItemCommand.
 */
using CustomActions.Common.Translation;
using FFImageLoading.Svg.Forms;
using PHR_MVVM.Converters;
using PHR_MVVM.Theme;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.DataTemplates
{
    public partial class CareCalendarTemplate : StackLayout
    {
        /// <summary>
        /// Set to this instance so the tap binding reads DT_ItemCommand from the card itself.
        /// </summary>
        private CareCalendarTemplate page;

        private void InitializeComponent()
        {
            page = this;
            Margin = new Thickness(0, 0, 0, 0);
            Padding = new Thickness(0);
            BackgroundColor = Color.Transparent;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;

            var tapGesture = new TapGestureRecognizer();
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("DT_ItemCommand", source: page));
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            GestureRecognizers.Add(tapGesture);

            var inverseBooleanConverter = new InverseBooleanConverter();
            Resources.Add(new ResourceDictionary { { "InverseBooleanConverter", inverseBooleanConverter } });

            void AddSetter(Style style, BindableProperty property, object value)
            {
                style.Setters.Add(new Setter { Property = property, Value = value });
            }

            var iconStyle = new Style(typeof(FAControl));
            AddSetter(iconStyle, Label.FontSizeProperty, 14d);
            AddSetter(iconStyle, View.MarginProperty, new Thickness(0));
            AddSetter(iconStyle, Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
            AddSetter(iconStyle, Label.VerticalTextAlignmentProperty, TextAlignment.Center);
            AddSetter(iconStyle, Label.TextColorProperty, new DynamicResource("DarkNewGray"));
            AddSetter(iconStyle, View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
            AddSetter(iconStyle, View.HorizontalOptionsProperty, LayoutOptions.Start);
            AddSetter(iconStyle, VisualElement.OpacityProperty, 0.8);
            Resources.Add("IconStyle", iconStyle);

            var imageStyle = new Style(typeof(Image));
            AddSetter(imageStyle, View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
            AddSetter(imageStyle, View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
            AddSetter(imageStyle, VisualElement.HeightRequestProperty, 25d);
            AddSetter(imageStyle, VisualElement.WidthRequestProperty, 25d);
            AddSetter(imageStyle, Image.AspectProperty, Aspect.AspectFit);
            Resources.Add("ImageStyle", imageStyle);

            var nameLabelStyle = new Style(typeof(Label));
            AddSetter(nameLabelStyle, View.MarginProperty, new Thickness(0));
            AddSetter(nameLabelStyle, Label.FontFamilyProperty, new Binding("MediumFont", source: XFonts.Instasnce));
            AddSetter(nameLabelStyle, Label.FontSizeProperty, 14d);
            AddSetter(nameLabelStyle, View.HorizontalOptionsProperty, LayoutOptions.StartAndExpand);
            AddSetter(nameLabelStyle, Label.TextColorProperty, new DynamicResource("HeaderTextColor"));
            AddSetter(nameLabelStyle, View.VerticalOptionsProperty, LayoutOptions.StartAndExpand);
            AddSetter(nameLabelStyle, Label.MaxLinesProperty, 1);
            AddSetter(nameLabelStyle, Label.LineBreakModeProperty, LineBreakMode.TailTruncation);
            Resources.Add("NamelabelStyle", nameLabelStyle);

            var dateStyle = new Style(typeof(Label));
            AddSetter(dateStyle, Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
            AddSetter(dateStyle, Label.FontSizeProperty, 11d);
            AddSetter(dateStyle, View.HorizontalOptionsProperty, LayoutOptions.End);
            AddSetter(dateStyle, Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
            AddSetter(dateStyle, Label.VerticalTextAlignmentProperty, TextAlignment.Center);
            AddSetter(dateStyle, Label.TextColorProperty, new DynamicResource("DateGrayColor"));
            Resources.Add("DateStyle", dateStyle);

            var detailsLabelStyle = new Style(typeof(Label));
            AddSetter(detailsLabelStyle, View.MarginProperty, new Thickness(0));
            AddSetter(detailsLabelStyle, Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
            AddSetter(detailsLabelStyle, Label.FontSizeProperty, 14d);
            AddSetter(detailsLabelStyle, Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
            AddSetter(detailsLabelStyle, View.HorizontalOptionsProperty, LayoutOptions.StartAndExpand);
            AddSetter(detailsLabelStyle, Label.TextColorProperty, new DynamicResource("DarkNewGray"));
            AddSetter(detailsLabelStyle, View.VerticalOptionsProperty, LayoutOptions.StartAndExpand);
            AddSetter(detailsLabelStyle, Label.MaxLinesProperty, 1);
            AddSetter(detailsLabelStyle, Label.LineBreakModeProperty, LineBreakMode.TailTruncation);
            Resources.Add("DetailslabelStyle", detailsLabelStyle);

            var toggleLabelStyle = new Style(typeof(Label));
            AddSetter(toggleLabelStyle, View.MarginProperty, new Thickness(-26, 0, -26, 0));
            AddSetter(toggleLabelStyle, Label.FontFamilyProperty, new Binding("MediumFont", source: XFonts.Instasnce));
            AddSetter(toggleLabelStyle, Label.FontSizeProperty, 11d);
            AddSetter(toggleLabelStyle, Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
            AddSetter(toggleLabelStyle, View.HorizontalOptionsProperty, LayoutOptions.CenterAndExpand);
            AddSetter(toggleLabelStyle, Label.TextColorProperty, new DynamicResource("HeaderTextColor"));
            AddSetter(toggleLabelStyle, View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
            AddSetter(toggleLabelStyle, Label.MaxLinesProperty, 1);
            AddSetter(toggleLabelStyle, Label.LineBreakModeProperty, LineBreakMode.TailTruncation);
            AddSetter(toggleLabelStyle, VisualElement.RotationProperty, -90d);
            AddSetter(toggleLabelStyle, Label.VerticalTextAlignmentProperty, TextAlignment.Center);
            Resources.Add("TogglelabelStyle", toggleLabelStyle);

            var toggleFrameStyle = new Style(typeof(Frame));
            AddSetter(toggleFrameStyle, View.MarginProperty, new Thickness(0));
            AddSetter(toggleFrameStyle, Xamarin.Forms.Layout.PaddingProperty, new Thickness(0));
            AddSetter(toggleFrameStyle, VisualElement.BackgroundColorProperty, new DynamicResource("ToggleColor"));
            AddSetter(toggleFrameStyle, Frame.CornerRadiusProperty, 6f);
            AddSetter(toggleFrameStyle, Frame.HasShadowProperty, false);
            AddSetter(toggleFrameStyle, View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
            AddSetter(toggleFrameStyle, Xamarin.Forms.Layout.IsClippedToBoundsProperty, true);
            AddSetter(toggleFrameStyle, View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
            AddSetter(toggleFrameStyle, VisualElement.WidthRequestProperty, 32d);
            Resources.Add("ToggleFrameStyle", toggleFrameStyle);

            var grid = new Grid
            {
                Margin = new Thickness(7, 0, 7, 0),
                Padding = new Thickness(0, 5, 0, 5),
                BackgroundColor = Color.FromRgb(239, 245, 249),
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(12.5) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(12.5) });

            // Record type icon
            var typeImage = new Image
            {
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            typeImage.SetBinding(Image.SourceProperty, "treatmentPlanRecordTypeImage");

            var imageFrame = new Frame
            {
                Padding = new Thickness(10),
                CornerRadius = 30,
                HasShadow = false,
                HeightRequest = 40,
                WidthRequest = 40,
                Content = typeImage
            };
            imageFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "White");

            var imageHolder = new StackLayout
            {
                Padding = new Thickness(10, 0, 10, 0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(imageHolder, 0);
            Grid.SetColumn(imageHolder, 0);
            imageHolder.Children.Add(imageFrame);
            grid.Children.Add(imageHolder);

            // Reminder details
            var detailsFrame = new Frame
            {
                Padding = new Thickness(15),
                CornerRadius = 6,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(detailsFrame, 0);
            Grid.SetColumn(detailsFrame, 1);
            Grid.SetColumnSpan(detailsFrame, 2);
            detailsFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "White");

            var details = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var headerGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };

            var reminderTypeLabel = new Label { Style = detailsLabelStyle };
            Grid.SetColumn(reminderTypeLabel, 0);
            reminderTypeLabel.SetBinding(Label.TextProperty, "ReminderType");
            reminderTypeLabel.SetBinding(Label.TextColorProperty, new Binding("App_Light_Main", source: XConfig.Instasnce));
            headerGrid.Children.Add(reminderTypeLabel);

            var dateLabel = new Label { Style = dateStyle };
            Grid.SetColumn(dateLabel, 1);
            dateLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("isManual", converter: inverseBooleanConverter));
            dateLabel.SetBinding(Label.TextProperty, "DisplayingDate");
            headerGrid.Children.Add(dateLabel);
            details.Children.Add(headerGrid);

            var reminderNameLabel = new Label { Style = nameLabelStyle };
            reminderNameLabel.SetBinding(Label.TextProperty, "ReminderName");
            details.Children.Add(reminderNameLabel);

            StackLayout CreateDetailRow(string iconCode, string textPath)
            {
                var row = new StackLayout { Orientation = StackOrientation.Horizontal };

                var icon = new FAControl { Style = iconStyle };
                icon.SetValue(Label.TextProperty, iconCode);
                row.Children.Add(icon);

                var text = new Label { Style = detailsLabelStyle };
                text.SetBinding(Label.TextProperty, textPath);
                row.Children.Add(text);

                return row;
            }

            var startDateRow = CreateDetailRow(FACodes.CalendarAlt, "DisplayingStartDate");
            startDateRow.Padding = new Thickness(0);
            startDateRow.Spacing = 5;
            details.Children.Add(startDateRow);

            var repeatRow = CreateDetailRow(FACodes.Alarm_icon, "ReminderRepeat");
            repeatRow.Padding = new Thickness(0);
            repeatRow.Spacing = 5;
            details.Children.Add(repeatRow);

            var planRow = CreateDetailRow(FACodes.mortar_pestle, "planName");
            planRow.Padding = new Thickness(0);
            planRow.Spacing = 5;
            details.Children.Add(planRow);

            var patientRow = CreateDetailRow(FACodes.User, "PatientName");
            details.Children.Add(patientRow);

            var hospitalRow = CreateDetailRow(FACodes.MapMarkerAlt, "HospitalName");
            hospitalRow.SetBinding(VisualElement.IsVisibleProperty, new Binding("isManual", converter: inverseBooleanConverter));
            details.Children.Add(hospitalRow);

            detailsFrame.Content = details;
            grid.Children.Add(detailsFrame);

            // Endless marker
            var endlessLayout = new AbsoluteLayout
            {
                Margin = new Thickness(-20, 0, -20, 0),
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent,
                HeightRequest = 100,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 32
            };
            Grid.SetRow(endlessLayout, 0);
            Grid.SetColumn(endlessLayout, 1);
            Grid.SetColumnSpan(endlessLayout, 2);
            endlessLayout.SetBinding(VisualElement.IsVisibleProperty, "endLess");

            var endlessFrame = new Frame { Style = toggleFrameStyle };
            AbsoluteLayout.SetLayoutBounds(endlessFrame, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(endlessFrame, AbsoluteLayoutFlags.All);
            endlessLayout.Children.Add(endlessFrame);

            IMarkupExtension endlessText = new TranslateExtension { Text = "Endless" };
            var endlessLabel = new Label
            {
                Style = toggleLabelStyle,
                Text = (string)endlessText.ProvideValue(null)
            };
            AbsoluteLayout.SetLayoutBounds(endlessLabel, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(endlessLabel, AbsoluteLayoutFlags.PositionProportional);
            endlessLayout.Children.Add(endlessLabel);

            grid.Children.Add(endlessLayout);

            Children.Add(grid);
        }
    }
}
