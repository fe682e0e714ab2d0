/*
 * Code-behind for a Xamarin.Forms search page that puts focus on the searchByName entry when the
 * page appears and clears and unfocuses it when the page leaves, so each visit starts empty.
 * Typing shows TabsGrid once the text reaches two characters and hides it below that. Two tap
 * handlers act on the bound view model and the entry.
 */
using System;
using PHR_MVVM.ViewModels.Booking;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Booking
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchSpecialitiesPage : ContentPage
    {
        public SearchSpecialitiesPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            searchByName.Focus();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            try
            {
                if (searchByName!=null)
                {
                    searchByName.Text = null;
                }
                searchByName.Unfocus();
            }
            catch (Exception) { }
        }
        void searchByName_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            var entry = (Entry)sender;
            if (entry.Text != null)
            {
                // For example "ca" shows the grid, while "c" hides it again.
                if (entry.Text.Length >= 2)
                {
                    TabsGrid.IsVisible = true;
                }
                else if (entry.Text.Length < 2)
                {
                    TabsGrid.IsVisible = false;
                }
            }
            // Emptying the entry also drops focus and hides the grid.
            if (e.NewTextValue == string.Empty)
            {
                searchByName.Unfocus();
                TabsGrid.IsVisible = false;
            }
        }
        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            // The handler does nothing unless the BindingContext is a SearchSpecialitiesViewModel.
            var viewModel = BindingContext as SearchSpecialitiesViewModel;
            if (viewModel != null)
            {
                viewModel.EnableKeyboard = false;
            }
        }

        private void TapGestureRecognizer_Tapped_1(object sender, System.EventArgs e)
        {
            searchByName.IsEnabled = true;
        }
    }
}
