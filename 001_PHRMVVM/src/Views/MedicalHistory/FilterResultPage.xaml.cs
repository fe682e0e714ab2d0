/*
 * Sends a hardware back-button press to the bound view model's back command instead of letting the
 * page close on its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.MedicalHistory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterResultPage : ContentPage
    {
        ViewModels.MedicalHistory.FilterResultPageViewModel vm;

        public FilterResultPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            vm = (ViewModels.MedicalHistory.FilterResultPageViewModel)BindingContext;

            if (vm != null)
                vm.BackButtonCommand.Execute();

            // Returning true marks the press as handled, so the default pop never runs, even when
            // no view model is bound.
            return true;
        }
    }
}
