/*
 * Defines a popup page that holds a list of slots, a day label, a short date and a command as
 * bindable properties that callers set. The constructor loads the page's XAML, then makes the page
 * its own binding context, so bindings in that markup read these properties. Pages shown for
 * Arabic switch to right-to-left layout.
 */
using CustomActions.Common.Cache;
using PHR_MVVM.Business.Models.DTOs.Reservation;
using Prism.Commands;
using Rg.Plugins.Popup.Pages;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SlotsViewPopup : PopupPage
    {
        #region BindableProperties
        /// <summary>
        /// No default value is given, so the list is null until a caller assigns one.
        /// </summary>
        public static readonly BindableProperty SlotsListProperty = BindableProperty.Create(nameof(SlotsList), typeof(List<Slot>), typeof(SlotsViewPopup));
        public List<Slot> SlotsList
        {
            get => (List<Slot>)GetValue(SlotsListProperty);
            set { SetValue(SlotsListProperty, value); }
        }

        public static readonly BindableProperty DayOfWeekProperty = BindableProperty.Create(nameof(DayOfWeek), typeof(string), typeof(SlotsViewPopup), string.Empty);
        public string DayOfWeek
        {
            get => (string)GetValue(DayOfWeekProperty);
            set { SetValue(DayOfWeekProperty, value); }
        }

        public static readonly BindableProperty ShortDateProperty = BindableProperty.Create(nameof(ShortDate), typeof(string), typeof(SlotsViewPopup),string.Empty);
        public string ShortDate
        {
            get => (string)GetValue(ShortDateProperty);
            set { SetValue(ShortDateProperty, value); }
        }

        /// <summary>
        /// The command takes an untyped object parameter, so whatever a binding passes reaches it
        /// without a cast.
        /// </summary>
        public static readonly BindableProperty SlotSelectedCommandProperty = BindableProperty.Create(nameof(SlotSelectedCommand), typeof(DelegateCommand<object>), typeof(SlotsViewPopup));
        public DelegateCommand<object> SlotSelectedCommand
        {
            get => (DelegateCommand<object>)GetValue(SlotSelectedCommandProperty);
            set { SetValue(SlotSelectedCommandProperty, value); }
        }
        #endregion

        public SlotsViewPopup()
        {
            InitializeComponent();

            // This must follow InitializeComponent so the loaded markup binds against this page
            // instead of an inherited context.
            BindingContext = this;
            // The check is an exact, case-sensitive match, so any other language code keeps the
            // default flow direction.
            if (ApplicationProperties.Language == "ar")
                FlowDirection = FlowDirection.RightToLeft;
        }


    }
}
