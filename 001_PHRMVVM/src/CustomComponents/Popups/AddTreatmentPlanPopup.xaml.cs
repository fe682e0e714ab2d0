/*
 * Popup code-behind that moves focus between its date picker and entries, and runs the speciality
 * selection command on the page view model taken from its binding context when the speciality
 * entry gains focus.
 */
using PHR_MVVM.CustomControls;
using PHR_MVVM.ViewModels.CareCalendar;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddTreatmentPlanPopup : KeyboardSample
    {
        /// <summary>
        /// Set only in OnBindingContextChanged, so the focus handlers that use it need the binding
        /// context assigned first.
        /// </summary>
        private AddRecordPageViewModel vm;
        public AddTreatmentPlanPopup()
        {
            InitializeComponent();
        }

        private void TapOnStartDate(object sender, EventArgs e)
        {
            // Focus goes to the picker and is taken from BorderlessEntry, so the picker alone
            // holds input.
            StartDatePicker.Focus();
            BorderlessEntry.Unfocus();
        }

        private void StartDate_Focused(object sender, FocusEventArgs e)
        {
            StartDatePicker.Focus();
            BorderlessEntry.Unfocus();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The cast throws if the context is another type, and a null context leaves vm null.
            vm = (AddRecordPageViewModel)BindingContext;
        }

        private void BorderlessEntry_Focused(object sender, FocusEventArgs e)
        {
            // Gaining focus runs the selection command instead of allowing typing, and the
            // speciality entry is then unfocused.
            vm.SelectSpecialityCommand.Execute();
            BorderlessEntrySpeciality.Unfocus();
        }

        private void PlanNameFocus(object sender, FocusEventArgs e)
        {
        }
    }
}
