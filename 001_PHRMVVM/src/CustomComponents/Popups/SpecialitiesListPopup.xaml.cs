/*
 * A popup page that shows a list of specialities and hands the user's choice to a command supplied
 * by whoever opens it. Both the list and the command are two-way bindable properties. The page
 * binds to itself and switches to right-to-left layout for Arabic.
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
    public partial class SpecialitiesListPopup : PopupPage
    {
        public static readonly BindableProperty SpecialitiesListProperty =
           BindableProperty.Create(nameof(SpecialitiesList), typeof(List<SpecialityUIModel>), typeof(SpecialitiesListPopup), null, BindingMode.TwoWay);

        public static readonly BindableProperty SelectSpecialityCommandProperty =
           BindableProperty.Create(nameof(SelectSpecialityCommand), typeof(DelegateCommand<object>), typeof(SpecialitiesListPopup), null, BindingMode.TwoWay);

        public SpecialitiesListPopup()
        {
            InitializeComponent();
            // XAML bindings therefore resolve against this page's own properties, not a caller's
            // view model.
            BindingContext = this;

            // The check is an exact match on "ar"; any other language code keeps the default
            // direction.
            if (ApplicationProperties.Language == "ar")
            {
                FlowDirection = FlowDirection.RightToLeft;
            }
        }
        public List<SpecialityUIModel> SpecialitiesList
        {
            get => (List<SpecialityUIModel>)GetValue(SpecialitiesListProperty);
            set
            {
                SetValue(SpecialitiesListProperty, value);
            }
        }

        public DelegateCommand<object> SelectSpecialityCommand
        {
            get => (DelegateCommand<object>)GetValue(SelectSpecialityCommandProperty);
            set
            {
                SetValue(SelectSpecialityCommandProperty, value);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // A hardware back press runs the popup's background-click command before the base
            // class decides whether the press is handled.
            BackgroundClickedCommand.Execute(null);
            return base.OnBackButtonPressed();
        }
    }
}
