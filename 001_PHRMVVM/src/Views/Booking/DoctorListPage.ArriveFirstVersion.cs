/*
 * Lists doctors through an ArriveFirstViewModel and reloads that view model in sorted order when
 * other code calls the static RequestOrderedReload. Each page instance subscribes to a shared
 * static event in its constructor and again in OnAppearing, and leaves it in OnDisappearing. When
 * fired, the handler unsubscribes itself, reads the first ordering field from the "$filter" model
 * and passes it to the view model. CreateHospitalPatternItem builds a row in code, with an
 * appointment button and a price block whose visibility is set by triggers, and finds its
 * converters through GetConverter.
 */
using PHR_MVVM.ViewModels.Booking;
using PHR_MVVM.Theme;
using Xamarin.Forms;
using Xamarin.Forms.Xaml; 
using PHR_MVVM.DataTemplates.DoctorItemTemplate;
using System.Linq;
using PHR_MVVM.Services.Genericps;

namespace PHR_MVVM.Views.Booking
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DoctorListPage : ContentPage
    {
        /// <summary>
        /// Shared by every instance and set to true just before the event is raised, so a caller of
        /// RequestOrderedReload waits in 500 ms steps while it stays true.
        /// </summary>
        static bool loading = false;

        ViewModels.Booking.ArriveFirstViewModel myVm;

        public DoctorListPage()
        {
            
            // Subscribes to a static event, so RequestOrderedReload reaches whichever page instances are
            // subscribed at the time.
            ReloadRequested += OnReloadRequested;

            InitializeComponent();

            // The flag is true when the second-from-top page on the navigation stack has the same
            // Id as the one ViewModelLocator returns for a new ProcedureSelection; indexing Count
            // - 2 needs at least two pages on the stack.
            myVm = new ArriveFirstViewModel(
                Navigation.NavigationStack[Navigation.NavigationStack.Count - 2].Id == ViewModelLocator.GetAutoWireViewModel(new ProcedureSelection()).Id);
        }


        public delegate void ReloadRequestedHandler(int i);

        static event ReloadRequestedHandler ReloadRequested;

        public static void RequestOrderedReload()
        {
            while (loading)
            {
                System.Threading.Thread.Sleep(500);
            }

            loading = true;

            // Passes 1, the value OnReloadRequested treats as a reload request; with no
            // subscribers nothing runs.
            ReloadRequested?.Invoke(1);       //passing the parameter(s)
        }

        /// <summary>
        /// Static, so all instances share the last signal value, and it is reset to 0 after each
        /// handled reload.
        /// </summary>
        static int reloadSignal = 0;

        void OnReloadRequested(int i)
        {
            reloadSignal = i;
            if (reloadSignal >= 1)
            {
                // Unsubscribing first makes this instance handle only one reload until OnAppearing
                // subscribes it again.
                ReloadRequested -= OnReloadRequested;

                ICModelPS structfilters = ModelController.GetService<ModelCollector>().GetService<ICModelPS>("$filter");

                // Yields null if the filter model, its Ordering or Fields is null or empty;
                // otherwise the first field of the first ordering, so only the primary sort key is
                // used.
                var a = structfilters?
                    .Ordering?.FirstOrDefault()?
                    .Fields?.FirstOrDefault();




                myVm?.GetMoreAndOrderdData(a);
                reloadSignal = 0;
            }

        }



        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Subscribes again once visible; removing first keeps a single subscription.
            ReloadRequested -= OnReloadRequested;
            ReloadRequested += OnReloadRequested;
        }

        protected override void OnDisappearing()
        {

            ReloadRequested -= OnReloadRequested;

            // Setting the static event to null removes every subscriber, including those of other
            // DoctorListPage instances, not only this one.
            ReloadRequested = null;

            base.OnDisappearing();
        }

        View CreateHospitalPatternItem()
        {
            // Column 0 (star) takes the remaining width for the button; column 1 (auto) sizes to
            // the price block.
            var grid = new Grid
            {
                Margin = new Thickness(3),
                Padding = new Thickness(0),
                ColumnSpacing = 9,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var appointmentButton = new Button
            {
                Margin = new Thickness(0),
                Padding = new Thickness(5),
                BackgroundColor = Color.White,
                BorderWidth = 1,
                CornerRadius = 6,
                FontSize = 15,
                HeightRequest = 40
            };
            Grid.SetColumn(appointmentButton, 0);
            appointmentButton.SetBinding(Button.BorderColorProperty, new Binding("App_Dark_Main", source: XConfig.Instasnce));
            // Binds through the page itself, so the command comes from the page's view model while
            // the parameter, bound to ".", is the item the row shows.
            appointmentButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.HospitalPatternTappedCommand", source: this));
            appointmentButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            appointmentButton.SetBinding(Button.FontFamilyProperty, new Binding("MediumFont", source: XFonts.Instasnce));
            appointmentButton.SetBinding(Button.TextProperty, new Binding("NearestAppoiment"));
            appointmentButton.SetBinding(Button.TextColorProperty, new Binding("App_Dark_Main", source: XConfig.Instasnce));
            grid.Children.Add(appointmentButton);

            var priceLayout = new StackLayout
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.Start,
                IsVisible = false,
                Orientation = StackOrientation.Horizontal,
                Spacing = 6,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(priceLayout, 1);

            // The price block starts hidden and is shown only when both conditions hold: the
            // CheckZeroLengthConverter result for Price matches "False" and IsAvailableNow matches
            // "true".
            var priceTrigger = new MultiTrigger(typeof(StackLayout));
            priceTrigger.Conditions.Add(new BindingCondition
            {
                Binding = new Binding("Price", converter: GetConverter("CheckZeroLengthConverter")),
                Value = "False"
            });
            priceTrigger.Conditions.Add(new BindingCondition
            {
                Binding = new Binding("IsAvailableNow"),
                Value = "true"
            });
            priceTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            priceLayout.Triggers.Add(priceTrigger);

            var priceValueLabel = new Label
            {
                StyleId = "PriceValueLabel",
                FontSize = 15,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#055EAE"),
                VerticalTextAlignment = TextAlignment.Center
            };
            priceValueLabel.SetBinding(Label.FontFamilyProperty, new Binding("MediumFont", source: XFonts.Instasnce));
            priceValueLabel.SetBinding(Label.TextProperty, new Binding("Price", converter: GetConverter("ZeroPriceConverter")));
            priceLayout.Children.Add(priceValueLabel);

            var currencyLabel = new Label
            {
                FontSize = 10,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center
            };
            currencyLabel.SetBinding(Label.FontFamilyProperty, new Binding("MediumFont", source: XFonts.Instasnce));
            currencyLabel.SetBinding(Label.TextProperty, new Binding("Currency"));

            // Hides only the currency label when Price matches "0"; the price label stays, showing
            // ZeroPriceConverter's text.
            var zeroPriceTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("Price"),
                Value = "0"
            };
            zeroPriceTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            currencyLabel.Triggers.Add(zeroPriceTrigger);
            priceLayout.Children.Add(currencyLabel);

            grid.Children.Add(priceLayout);

            return grid;
        }

        /// <summary>
        /// Page resources are searched before application resources. The method returns null when
        /// the key is missing or the resource is not an IValueConverter, and a binding given a null
        /// converter uses the raw value.
        /// </summary>
        IValueConverter GetConverter(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as IValueConverter;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                return appValue as IValueConverter;

            return null;
        }

    }
}
