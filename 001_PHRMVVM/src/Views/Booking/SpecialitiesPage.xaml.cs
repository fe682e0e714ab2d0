/*
 * Code-behind for a compiled XAML page whose search bar, on gaining focus, runs the bound view
 * model's search navigation command.
 */
using CustomActions.Common.Translation;
using PHR_MVVM.ViewModels.Booking;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Booking
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpecialitiesPage : CentralizedContentPage
    {
        public SpecialitiesPage()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Does nothing if the binding context is not a SpecialitiesViewModel or its command is
        /// null.
        /// </summary>
        private void BorderlessSearchBar_Focused(object sender, FocusEventArgs e)
        {
            (BindingContext as SpecialitiesViewModel)?.NavigatSearchSpecialitiesCommand?.Execute();
        }
    }
}
