/*
 * Code-behind for a profile page that turns taps on layout rows into focus on the matching date
 * picker, picker or entry, so those inputs open. It also opens a media picker sheet and closes it
 * when the ProfileViewViewModel sends a "CloseSheet" message. When the country picker changes, it
 * updates the mobile entry's placeholder and re-runs the mobile-number validation.
 */
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Business.Validations;
using PHR_MVVM.Effects;
using PHR_MVVM.Helpers;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.GalteRiaTabbedPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileView : CentralizedContentPage
    {

        public ProfileView()
        {
            InitializeComponent();
            // The sheet is closed through MessagingCenter because the view model has no direct
            // reference to MediaPickerSheet.
            MessagingCenter.Subscribe<ViewModels.ProfileViewViewModel>(this, "CloseSheet", (s) =>
            {

                MediaPickerSheet.CloseSheet();

            });

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private void UsersScrollView_SizeChanged(object sender, EventArgs e)
        {
        }

        private void ClickGestureRecognizer_Clicked(object sender, EventArgs e)
        {
            // Focusing the picker opens its selection list, so the tapped area acts as the
            // picker's button.
            accountsPicker.Focus();
        }

        private async void ChangeImgItemTapped(object sender, EventArgs e)
        {
            // Media options are added to the view model's helper before the sheet opens, so the
            // sheet has choices to show.
            if (BindingContext == null)
                return;

            ((ViewModels.ProfileViewViewModel)BindingContext)._MediaHelper.AddMediaOptions();
            await MediaPickerSheet.OpenSheet();
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Clears the view model's MobileViewMode flag.
            if (BindingContext == null)
                return;
            (BindingContext as ViewModels.ProfileViewViewModel).MobileViewMode = false;
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {

        }

        private void DateItemTapped(object sender, EventArgs e)
        {
            if (sender == null)
                return;
            // The event is tracked before the Grid check, so it is recorded even when no picker
            // gets focus.
            EventsHelper.TrackEvent("PersonalInfo_DateofBirth_Clicked");
            var grid = sender as Grid;
            if (grid?.Children == null || grid?.Children?.Count < 1)
                return;
            // Focusing the date picker opens its date dialog.
            BirthdatePicker.Focus();
        }

        private void PickerItemTapped(object sender, EventArgs e)
        {
            if (sender == null)
                return;
            var grid = sender as Grid;
            if (grid?.Children == null || grid?.Children?.Count < 1)
                return;
            (grid?.Children[1] as CustomComponents.XPicker)?._InnerInput?.Focus();
        }

        private void EntryItemTapped(object sender, EventArgs e)
        {
            if (sender == null)
                return;
            var grid = sender as CustomComponents.XEntry;
            if (grid?.Children == null || grid?.Children?.Count < 1)
                return;
            (grid?.Children?.Where(c => c?.GetType() == typeof(CustomComponents.XEntry)).FirstOrDefault() as CustomComponents.XEntry)?._InnerInput.Focus();
        }

        private void XPicker_PickerSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (sender == null || BindingContext == null || mobileInput == null)
                    return;
                var picker = (sender as Picker);
                // Only index 1 gets MobilePlaceholder; every other index, including 0 and -1 for
                // no selection, gets SuadiNumberPlaceholder.
                if (picker.SelectedIndex == 1)
                {
                    mobileInput.EntryPlaceholder = Resource.MobilePlaceholder;
                }
                else
                {
                    mobileInput.EntryPlaceholder = Resource.SuadiNumberPlaceholder;
                }

                var profileView = BindingContext as ViewModels.ProfileViewViewModel;
                if (profileView != null)
                {
                    if (profileView.MobileNumber?.Validations?.Count > 0)
                    {
                        // The IsMobileWithCodeRule gets the current number and country code, and
                        // then the field is validated again, so its error state matches the newly
                        // chosen country.
                        var rule = profileView.MobileNumber.Validations.Where(c => c.GetType() == typeof(IsMobileWithCodeRule)).FirstOrDefault() as IsMobileWithCodeRule;
                        rule._mobile = profileView.MobileNumber.Value;
                        rule._countryCode = profileView.CountryCode;
                        profileView.MobileNumber.Validate();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception here is caught and not rethrown; the message is only kept in a
                // local variable.
                var msg = ex.Message;
            }
        }

        private void AccountsCollection_Scrolled(object sender, ItemsViewScrolledEventArgs e)
        {

            // Records an analytics event on every scroll notification from the accounts
            // collection.
            EventsHelper.TrackEvent("Accounts_Scroll_Herizontalscroll");

        }
    }
}
