/*
 * A Rg popup page that shows countries and cities and hands user actions back to its host through
 * command properties. The host fills CountriesList and CitiesList and supplies the three commands.
 * Because the page is its own binding context, its markup binds straight to these properties. The
 * list of cities is also pushed into the Cities control by code whenever a new non-null list
 * arrives.
 */
using CustomActions.Common.Cache;
using PHR_MVVM.Models.Booking;
using Prism.Commands;
using Rg.Plugins.Popup.Pages;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterByCityPopup : PopupPage
    {
        public FilterByCityPopup()
        {
            InitializeComponent();
            // The page binds to its own bindable properties, so callers set data and commands on
            // the popup instance rather than providing a separate view model.
            BindingContext = this;

           // Only the exact code "ar" switches the layout to right-to-left; every other value
           // keeps the default direction.
           if (ApplicationProperties.Language == "ar")
                this.FlowDirection = FlowDirection.RightToLeft;
        }

        #region SingleCountryPopup Data Source
        /// <summary>
        /// Unlike CitiesList, this property has no change callback, so no code here reacts when it
        /// is set.
        /// </summary>
        public static readonly BindableProperty CountriesListProperty = BindableProperty.Create("CountriesList", typeof(List<CountryUIModel>), typeof(FilterByCityPopup), null, BindingMode.OneWay);
        public List<CountryUIModel> CountriesList
        {
            get { return (List<CountryUIModel>)GetValue(CountriesListProperty); }
            set { SetValue(CountriesListProperty, value); }
        }
        #endregion

        #region SingleCityPopup Data Source
        public static readonly BindableProperty CitiesListProperty = BindableProperty.Create("CitiesList", typeof(List<CityUIModel>), typeof(FilterByCityPopup), null, BindingMode.OneWay, null, propertyChanged: OnCitiesListPropertyChanged);
        public List<CityUIModel> CitiesList
        {
            get { return (List<CityUIModel>)GetValue(CitiesListProperty); }
            set { SetValue(CitiesListProperty, value); }
        }
        private static void OnCitiesListPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null list is ignored, so the previous items stay shown. Changing the items inside
            // the same list does not refresh the control; a new list instance must be assigned.
            if (newValue != oldValue && newValue != null)
                (bindable as FilterByCityPopup).Cities.ItemsSource = (List<CityUIModel>)newValue;
        }
        private bool isSubmitBtnEnabled;
        /// <summary>
        /// This is a plain property that raises change notification, not a bindable property, so a
        /// host cannot bind a value into it.
        /// </summary>
        public bool IsSubmitBtnEnabled
        {
            get { return isSubmitBtnEnabled; }
            set
            {
                isSubmitBtnEnabled = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region Commands
        public static readonly BindableProperty SubmitCitySelectedCommandProperty = BindableProperty.Create(nameof(SubmitCitySelectedCommand), typeof(DelegateCommand), typeof(FilterByCityPopup), null, BindingMode.OneWay);
        public DelegateCommand SubmitCitySelectedCommand
        {
            get { return (DelegateCommand)GetValue(SubmitCitySelectedCommandProperty); }
            set { SetValue(SubmitCitySelectedCommandProperty, value); }
        }

        /// <summary>
        /// The generic command receives an object parameter from the selection.
        /// </summary>
        public static readonly BindableProperty CountrySelectionChangedCommandProperty = BindableProperty.Create(nameof(CountrySelectionChangedCommand), typeof(DelegateCommand<object>), typeof(FilterByCityPopup), null, BindingMode.OneWay);
        public DelegateCommand<object> CountrySelectionChangedCommand
        {
            get { return (DelegateCommand<object>)GetValue(CountrySelectionChangedCommandProperty); }
            set { SetValue(CountrySelectionChangedCommandProperty, value); }
        }       

        public static readonly BindableProperty CitySelectionChangedCommandProperty = BindableProperty.Create(nameof(CitySelectionChangedCommand), typeof(DelegateCommand<object>), typeof(FilterByCityPopup), null, BindingMode.OneWay);
        public DelegateCommand<object> CitySelectionChangedCommand
        {
            get { return (DelegateCommand<object>)GetValue(CitySelectionChangedCommandProperty); }
            set { SetValue(CitySelectionChangedCommandProperty, value); }
        }
        #endregion

        protected override bool OnBackButtonPressed()
        {
            // BackgroundClickedCommand runs with a null parameter before the base handling, whose
            // result still decides whether the back press is consumed.
            BackgroundClickedCommand.Execute(null);
            return base.OnBackButtonPressed();
        }
    }
}
