/*
 * Builds the dashboard page's list item templates, most of them in code: the constructor assigns a
 * template to each list, and the appointment template's factory builds a fresh visual tree every
 * time a list item is realized. Inside that tree, per-item values (doctor, times, date, payment
 * state, exception text) bind to the item itself. Page-wide values (flow direction, card width,
 * tap command) bind through the page's own BindingContext by using `source: this`. Fonts come from
 * `XFonts.Instasnce`. Small static helpers build styled spans, turn translation keys into text and
 * resolve colors from page or application resources.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PHR_MVVM.Views;
using PHR_MVVM.Theme;
using PHR_MVVM.CustomComponents;
using PHR_MVVM.CustomComponents.Sheets;
using CustomActions.Common.Translation;

namespace PHR_MVVM.Views.GalteRiaTabbedPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KSADashBoard : BaseContentPage
    {
        /// <summary>
        /// `InitializeComponent` has to run first because it creates the named lists that the
        /// following lines assign templates to. `AppointmentsList`, `HotOfferList` and
        /// `FavoriteDoctorsList` get their templates through `BindableLayout`, so each one
        /// generates its children from a bound source. The other lists expose `ItemTemplate`
        /// directly.
        /// </summary>
        public KSADashBoard()
        {
            InitializeComponent ();
            HomeCardsList.ItemTemplate = CreateHomeCardTemplate();
            BindableLayout.SetItemTemplate(AppointmentsList, new DataTemplate(LoadAppointmentTemplate));
            HomeCareTypesList.ItemTemplate = CreateHomeCareTypeTemplate();
            ReminderTypesList.ItemTemplate = new DataTemplate(CreateReminderTypeItemView);
            BindableLayout.SetItemTemplate(HotOfferList, new DataTemplate(CreateHotOfferView));
            BindableLayout.SetItemTemplate(FavoriteDoctorsList, new DataTemplate(LoadDataTemplate));
            var articleItemTemplate = new ArticleItemTemplate();
            ArticlesList.ItemTemplate = new DataTemplate(articleItemTemplate.LoadDataTemplate);
            // `parentValues` is filled only after `ItemTemplate` has been assigned, because the
            // array holds the `DataTemplate` created on the line above; swapping the two lines
            // would store the list's previous template instead.
            articleItemTemplate.parentValues = new object[] { ArticlesList.ItemTemplate, ArticlesList, this };
        }

        /// <summary>
        /// The `DataTemplate` factory for appointments returns a new element tree on each call. The
        /// root grid has two rows: a fixed 10-unit row and a star row holding the card. The
        /// exception banner spans both rows and is added after the card, so it draws over the
        /// card's top edge. For example, a 30-unit-high banner starting at the top overlaps the
        /// card by 20 units.
        /// </summary>
        private object LoadAppointmentTemplate()
        {
            var statusBlue = Color.FromHex("#0D63B0");
            var greyText = Color.FromHex("#545454");
            // Resolved once per call and used only for the time, date and payment labels. The
            // doctor label instead binds `SmallFontSize` from `XFonts.Instasnce`.
            var smallFontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));

            var root = new Grid
            {
                Padding = new Thickness(0),
                RowSpacing = 0
            };
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Appointment card
            var card = new ContentView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(card, 1);
            // The "BindingContext." prefix together with `source: this` reads from the page's view
            // model rather than from the appointment item, which is the card's own BindingContext.
            card.SetBinding(VisualElement.FlowDirectionProperty, new Binding("BindingContext.AppFlowDirection", source: this));
            card.SetBinding(VisualElement.WidthRequestProperty, new Binding("BindingContext.ProperAppointmentsCollectionViewSize", source: this));
            var cardTap = new TapGestureRecognizer();
            // No `CommandParameter` is bound, so tapping any card runs the same command with no
            // information about which appointment was tapped.
            cardTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.NavigateToAppointmentsCommand", source: this));
            card.GestureRecognizers.Add(cardTap);

            var cardFrame = new Frame
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0, 0, 0, 6),
                BackgroundColor = Color.White,
                CornerRadius = 6,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true
            };
            // The frame border, the status bar and the payment label color all bind
            // `PaymentStateTxtColor`, so a single item value colors all three.
            cardFrame.SetBinding(Frame.BorderColorProperty, "PaymentStateTxtColor");

            var cardGrid = new Grid
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                ColumnSpacing = 3,
                RowSpacing = 6
            };
            // Column 0 (14 units) holds the status bar, column 1 (star) holds the doctor, time and
            // footer content, and column 2 (70 units) holds the consultation badge. Row 0 takes
            // the remaining height, and rows 1 and 2 size to their content.
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(14) });
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // The negative vertical margin stretches the bar 10 units beyond the grid's top and
            // bottom. This lets it also cover the frame's 6-unit bottom padding, and the frame's
            // `IsClippedToBounds` cuts off the overflow.
            var statusBar = new BoxView
            {
                Margin = new Thickness(0, -10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(statusBar, 0);
            // Spanning all three rows keeps the bar running the full height of the card whatever
            // the time and footer rows measure.
            Grid.SetRowSpan(statusBar, 3);
            Grid.SetColumn(statusBar, 0);
            statusBar.SetBinding(BoxView.ColorProperty, "PaymentStateTxtColor");
            cardGrid.Children.Add(statusBar);

            // Doctor name
            var doctorGrid = new Grid
            {
                Margin = new Thickness(6, 8, 6, 0)
            };
            Grid.SetRow(doctorGrid, 0);
            Grid.SetColumn(doctorGrid, 1);
            var doctorLabel = new Label
            {
                Margin = new Thickness(3, 0),
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 1,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center
            };
            doctorLabel.SetBinding(Label.FontFamilyProperty, new Binding("MediumFont", source: XFonts.Instasnce));
            doctorLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
            doctorLabel.SetBinding(Label.TextProperty, "DoctorName");
            doctorGrid.Children.Add(doctorLabel);
            cardGrid.Children.Add(doctorGrid);

            // Consultation type badge
            var badgeGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(badgeGrid, 0);
            Grid.SetColumn(badgeGrid, 2);
            // The -6 margin pushes the badge 6 units past its grid cell on every side, pulling it
            // toward the card's corner. The frame's clipping then rounds off the part that
            // overlaps.
            var badgeFrame = new Frame
            {
                Margin = new Thickness(-6),
                Padding = new Thickness(3, 6, 6, 3),
                BackgroundColor = Color.FromHex("#1196D8"),
                CornerRadius = 6,
                HasShadow = false,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.StartAndExpand,
                WidthRequest = 40
            };
            var consultationTypeImage = new Image
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = 17,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 17
            };
            // The item's `ConsultationTypeTxt` string is used as the image source, so it has to
            // name an image rather than display text.
            consultationTypeImage.SetBinding(Image.SourceProperty, "ConsultationTypeTxt");
            badgeFrame.Content = consultationTypeImage;
            badgeGrid.Children.Add(badgeFrame);
            cardGrid.Children.Add(badgeGrid);

            // Time range
            var timeGrid = new Grid
            {
                Margin = new Thickness(6, 0),
                RowSpacing = 1
            };
            Grid.SetRow(timeGrid, 1);
            Grid.SetColumn(timeGrid, 1);
            // Spanning columns 1 and 2 lets the time text run underneath the badge column instead
            // of stopping at the 70-unit boundary.
            Grid.SetColumnSpan(timeGrid, 2);
            timeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            timeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            var timeIcon = new Image
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = 20,
                Source = "hatime.png",
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20
            };
            Grid.SetRow(timeIcon, 0);
            Grid.SetColumn(timeIcon, 0);
            timeGrid.Children.Add(timeIcon);

            var timeLabel = new Label
            {
                FontSize = smallFontSize,
                LineBreakMode = LineBreakMode.WordWrap,
                MaxLines = 2,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(timeLabel, 0);
            Grid.SetColumn(timeLabel, 1);

            var fromSpan = CreateRegularSpan(greyText);
            // `Translate` runs once, when the template builds this element, so the text is fixed
            // for the lifetime of this item view.
            fromSpan.Text = Translate("From");
            var fromTimeSpan = CreateRegularSpan(statusBlue);
            fromTimeSpan.SetBinding(Span.TextProperty, "FromTimeTxt");
            var toSpan = CreateRegularSpan(greyText);
            toSpan.Text = Translate("To");
            var toTimeSpan = CreateRegularSpan(statusBlue);
            toTimeSpan.SetBinding(Span.TextProperty, "ToTimeTxt");

            // The spans build the line "From", space, start time, two spaces, "To", two spaces,
            // end time, trailing space. For example, "09:00" and "09:30" produce "From 09:00  To
            // 09:30 ". The spacer spans do not use `CreateRegularSpan`, so they keep the label's
            // default font. `MaxLines` 2 with word wrap lets a long translation wrap onto a second
            // line.
            var timeText = new FormattedString();
            timeText.Spans.Add(fromSpan);
            timeText.Spans.Add(new Span { Text = " " });
            timeText.Spans.Add(fromTimeSpan);
            timeText.Spans.Add(new Span { Text = " " });
            timeText.Spans.Add(new Span { Text = " " });
            timeText.Spans.Add(toSpan);
            timeText.Spans.Add(new Span { Text = " " });
            timeText.Spans.Add(new Span { Text = " " });
            timeText.Spans.Add(toTimeSpan);
            timeText.Spans.Add(new Span { Text = " " });
            timeLabel.FormattedText = timeText;
            timeGrid.Children.Add(timeLabel);
            cardGrid.Children.Add(timeGrid);

            // Date and payment state
            var footerGrid = new Grid
            {
                Margin = new Thickness(6, 0, 6, 6),
                ColumnSpacing = 0,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(footerGrid, 2);
            Grid.SetColumn(footerGrid, 1);
            Grid.SetColumnSpan(footerGrid, 2);
            // The date stack takes its natural width in the Auto column, and the payment stack
            // fills the rest. With `EndAndExpand` it sits at the trailing edge, which follows the
            // bound flow direction.
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var dateStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 9
            };
            Grid.SetColumn(dateStack, 0);
            dateStack.Children.Add(new Image
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = 20,
                Source = "hacalendar.png",
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20
            });
            var dateLabel = new Label
            {
                FontSize = smallFontSize,
                TextColor = statusBlue,
                VerticalTextAlignment = TextAlignment.Center
            };
            dateLabel.SetBinding(Label.FontFamilyProperty, new Binding("SemiBoldFont", source: XFonts.Instasnce));
            dateLabel.SetBinding(Label.TextProperty, "AppoinmentDate");
            dateStack.Children.Add(dateLabel);
            footerGrid.Children.Add(dateStack);

            var paymentStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 9
            };
            Grid.SetColumn(paymentStack, 1);
            paymentStack.Children.Add(new Image
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = 20,
                Source = "hapayment.png",
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20
            });
            var paymentLabel = new Label
            {
                FontSize = smallFontSize,
                VerticalTextAlignment = TextAlignment.Center
            };
            paymentLabel.SetBinding(Label.FontFamilyProperty, new Binding("SemiBoldFont", source: XFonts.Instasnce));
            // Payment text and color both come from the item, so each appointment shows its own
            // state color next to the shared payment icon.
            paymentLabel.SetBinding(Label.TextProperty, "PaymentStateTxt");
            paymentLabel.SetBinding(Label.TextColorProperty, "PaymentStateTxtColor");
            paymentStack.Children.Add(paymentLabel);
            footerGrid.Children.Add(paymentStack);
            cardGrid.Children.Add(footerGrid);

            cardFrame.Content = cardGrid;
            card.Content = cardFrame;
            root.Children.Add(card);

            // Exception banner
            var exceptionGrid = new Grid
            {
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0, 0),
                BackgroundColor = Color.Transparent,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.StartAndExpand,
                WidthRequest = 160
            };
            // With a fixed size of 160 by 30, horizontal centering and `StartAndExpand`, the
            // banner sits centered at the top of the two-row root rather than stretching. It is
            // shown only while the item's `ExceptionTypeVisible` is true.
            Grid.SetRow(exceptionGrid, 0);
            Grid.SetRowSpan(exceptionGrid, 2);
            // Flow direction is bound separately here because the banner is a sibling of the card,
            // not a child, so it does not get the card's binding.
            exceptionGrid.SetBinding(VisualElement.FlowDirectionProperty, new Binding("BindingContext.AppFlowDirection", source: this));
            exceptionGrid.SetBinding(VisualElement.IsVisibleProperty, "ExceptionTypeVisible");

            exceptionGrid.Children.Add(new Frame
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = GetColorResource("PinkishOrange"),
                CornerRadius = 6,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.FillAndExpand
            });

            var exceptionLabel = new Label
            {
                Margin = new Thickness(0),
                FontSize = 14,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = GetColorResource("White"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            exceptionLabel.SetBinding(Label.FontFamilyProperty, new Binding("SemiBoldFont", source: XFonts.Instasnce));
            exceptionLabel.SetBinding(Label.TextProperty, "ExceptionTypeTxt");
            exceptionGrid.Children.Add(exceptionLabel);
            root.Children.Add(exceptionGrid);

            return root;
        }

        /// <summary>
        /// Each span gets the regular font family and small size from `XFonts.Instasnce`. The
        /// caller sets the text or a text binding afterwards.
        /// </summary>
        private static Span CreateRegularSpan(Color textColor)
        {
            var span = new Span { TextColor = textColor };
            span.SetBinding(Span.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
            span.SetBinding(Span.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
            return span;
        }

        /// <summary>
        /// Calls the translation markup extension directly, outside XAML, passing a null service
        /// provider. The result is cast to string, so a non-string result would throw
        /// `InvalidCastException`, while null passes through.
        /// </summary>
        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// Checks the page's own `Resources` first, then falls back to the application dictionary.
        /// A key found in neither place makes the application indexer throw. A value that is not a
        /// `Color` fails the cast. For example, "PinkishOrange" missing from the page resources is
        /// read from `Application.Current.Resources`.
        /// </summary>
        private Color GetColorResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (Color)value;
            return (Color)Application.Current.Resources[key];
        }
    }
}
