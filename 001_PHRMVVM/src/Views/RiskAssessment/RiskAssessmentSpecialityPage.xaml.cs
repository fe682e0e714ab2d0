/*
 * Handles the risk-assessment specialty page. It keeps the bound view model, hands the hardware
 * back button to that view model's BackCommand, and turns a specialty tap into a selection plus
 * opening the assessment sheet. Scroll and sheet events only log analytics.
 */
using System.Linq;
using PHR_MVVM.ViewModels.RiskAssessment;
using PHR_MVVM.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.ComponentModel;
using PHR_MVVM.CustomComponents;

namespace PHR_MVVM.Views.RiskAssessment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RiskAssessmentSpecialityPage : ContentPage
    {
        RiskAssessmentSpecialityPageViewModel vm;

        protected override void OnBindingContextChanged()
        {
            // The cast throws if the binding context is another type.
            vm = (RiskAssessmentSpecialityPageViewModel)BindingContext;
            base.OnBindingContextChanged();
        }

        public RiskAssessmentSpecialityPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            EventsHelper.TrackEvent("Specialties_BackSoftKey_Clicked");

            if (vm != null)
            {
                vm.BackCommand.Execute(null);
            }

            // Returning true marks the back press as handled, so the page is not popped by
            // default.
            return true;
        }

        private void SpecialityCollection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the selection below fires this handler again, and this null check skips
            // that second call.
            if (SpecialityCollection.SelectedItem != null)
            {
                object selectedItem = e.CurrentSelection.LastOrDefault();
                vm.TapSpecialityCommandExt(selectedItem);
                vm.OpenSheetCommandExt(RiskAssessmentSheet);
                SpecialityCollection.SelectedItem = null;
            }
        }

        /// <summary>
        /// Will call this when any item in collection is scrolled.
        /// </summary>
        private void SpecialityCollection_Scrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            EventsHelper.TrackEvent("Specialties_Scroll_VerticalScroll");
        }

        private void RiskAssessmentSheet_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // This runs on every property change of the sheet, not only when it closes.
            EventsHelper.TrackEvent("AssessmentSheet_CloseSheet_Swap");
        }
    }
}
