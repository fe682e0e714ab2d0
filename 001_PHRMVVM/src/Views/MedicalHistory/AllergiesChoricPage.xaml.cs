/*
 * Xamarin.Forms page code-behind that records a tracked event on each list scroll, naming it
 * Allergy or Chronic according to the bound view model's IsAllergies flag.
 */
using PHR_MVVM.Helpers;
using PHR_MVVM.ViewModels.MedicalHistory;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.MedicalHistory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllergiesChronicPage : ContentPage
    {
        public AllergiesChronicPage()
        {
            InitializeComponent();
        }

        private void Chronic_OR_AllergiesLstVw_Scrolled(object sender, ScrolledEventArgs e)
        {
           // The cast throws InvalidCastException if BindingContext is not an
           // AllergiesChronicPageViewModel, and a null context throws NullReferenceException.
           if (((AllergiesChronicPageViewModel)BindingContext).IsAllergies)
                EventsHelper.TrackEvent($"Allergy_Scroll_VerticalScroll");
            else
                EventsHelper.TrackEvent($"Chronic_Scroll_VerticalScroll");
        }
    }
}
