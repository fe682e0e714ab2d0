/*
 * Code-behind for the patient-information part of a profile form, whose BindingContext is expected
 * to be a ProfileViewViewModel. Tap handlers move focus to the birthdate picker, a picker's inner
 * input, or a nested XEntry's inner input. A picker index change swaps the mobile entry's
 * placeholder and revalidates the mobile number with the current country code.
 */
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Business.Validations;
using PHR_MVVM.CustomComponents;
using PHR_MVVM.Helpers;
using PHR_MVVM.Theme;
using PHR_MVVM.ViewModels;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientInfoView : Grid
    {
        public PatientInfoView()
        {
            InitializeComponent();
        }

        private void DateItemTapped(object sender, EventArgs e)
        {
            if (sender == null)
                return;

            var picker = sender as Grid;

            if (picker?.Children == null || picker?.Children?.Count < 1) return;

            // Focus always goes to the birthdate picker, whichever grid was tapped.
            BirthdatePicker.Focus();
        }

        private void XPicker_PickerSelectedIndexChanged(object sender, EventArgs e)
        {
            if (sender == null || BindingContext == null || mobileInput == null)
                return;
            // Index 1 picks the mobile placeholder; any other index, including -1 for no
            // selection, picks the other resource.
            if ((sender as Picker).SelectedIndex == 1)
            {
                mobileInput.EntryPlaceholder = Resource.MobilePlaceholder;
            }
            else
            {
                mobileInput.EntryPlaceholder = Resource.SuadiNumberPlaceholder;
            }
            var viewModel = BindingContext as ProfileViewViewModel;
            if (viewModel != null)
            {
                // Revalidation is skipped when the number has no validation rules.
                if (viewModel.MobileNumber?.Validations?.Count > 0)
                {
                    // validate the form
                    IsMobileWithCodeRule mawc9Rule = viewModel.MobileNumber.Validations.Where((arg) => arg.GetType() == typeof(IsMobileWithCodeRule)).FirstOrDefault() as IsMobileWithCodeRule;
                    // The rule is given the current number and country code just before Validate,
                    // so the check sees the latest values.
                    mawc9Rule._mobile = viewModel.MobileNumber.Value;
                    mawc9Rule._countryCode = viewModel.CountryCode;
                    viewModel.MobileNumber.Validate();
                }
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (BindingContext == null)
                return;
            (BindingContext as ProfileViewViewModel).MobileViewMode = false;
        }

        private void PickerItemTapped(object sender, EventArgs e)
        {
            if (sender == null)
                return;

            var picker = sender as Grid;

            if (picker?.Children == null || picker?.Children?.Count < 1) return;

            (picker?.Children[1] as XPicker)?._InnerInput?.Focus();
        }

        private void EntryItemTapped(object sender, EventArgs e)
        {
            if (sender == null)
                return;

            var entry = sender as XEntry;
            // The sender is an XEntry itself; its children are searched for a nested XEntry, and
            // that XEntry's inner input gets focus.
            if (entry?.Children == null || entry?.Children?.Count < 1) return;

            (entry?.Children?.Where(c=> c?.GetType() == typeof(XEntry))?.FirstOrDefault() as XEntry)?._InnerInput.Focus();
        }
    }
}
