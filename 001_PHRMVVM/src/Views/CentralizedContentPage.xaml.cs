/*
 * Page whose back-button presses go to the bound view model's back command instead of default
 * navigation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PHR_MVVM.ViewModels;

namespace PHR_MVVM.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CentralizedContentPage : ContentPage
    {
        public CentralizedContentPage()
        {
            InitializeComponent();
        }
        protected override bool OnBackButtonPressed()
        {
            var viewModel = BindingContext as BaseViewModel;
            viewModel?.BackBtnCommandExt(null);
            // True marks the press handled, so nothing is popped even when BindingContext is not a
            // BaseViewModel.
            return true;
        }
    }
}
