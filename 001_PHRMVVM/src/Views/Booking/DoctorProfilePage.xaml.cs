/*
 * Code-behind for a doctor profile page. It builds the XAML layout, logs vertical and horizontal
 * scroll offsets as tracked events, and passes radio button selections to the view model. The
 * radio handler does nothing unless BindingContext is a DoctorProfileViewModel.
 */
using CustomActions;
using PHR_MVVM.Helpers;
using PHR_MVVM.ViewModels.Booking;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Booking
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DoctorProfilePage : CentralizedContentPage
    {
        public DoctorProfilePage()
        {
            // Builds the compiled XAML, which creates the Clinic and Econsultation fields that the
            // radio handler compares against.
            InitializeComponent();
        }

        /// <summary>
        /// OnScrolled event to get the scroll details: ScrollX and ScrollY
        /// </summary>
        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            // Offsets are sent as strings in the current culture, so a ScrollY of 120.5 becomes
            // "120.5".
            EventsHelper.TrackEvent("DoctorProfile_ScrolledVertical", new Dictionary<string, string> { { "X-Axis", e.ScrollX.ToString() }, { "Y-Axis", e.ScrollY.ToString() } });
        }

        /// <summary>
        /// OnScrolled event to get the scroll details: ScrollX and ScrollY
        /// </summary>
        private void CarouselViewStack_Scrolled(object sender, ScrolledEventArgs e)
        {
            EventsHelper.TrackEvent("DoctorProfile_ScrolledHosrizon", new Dictionary<string, string> { { "X-Axis", e.ScrollX.ToString() }, { "Y-Axis", e.ScrollY.ToString() } });
        }

        private void SfRadioButton_StateChanged(object sender, Syncfusion.XForms.Buttons.StateChangedEventArgs e)
        {
            DoctorProfileViewModel bindingContext = BindingContext as DoctorProfileViewModel;
            if (bindingContext != null)
            {
                // Only a change to checked sends a command. When the user switches buttons, the
                // unchecked event is ignored and the command runs once, for the newly checked
                // button.
                if (sender as Syncfusion.XForms.Buttons.SfRadioButton == Clinic && e.IsChecked != null && e.IsChecked.Value)
                {
                    // Clinic sends the string "1" and Econsultation sends "2" as the command
                    // parameter.
                    bindingContext.AppointmentTypeChangeCommand.Execute("1");
                }
                else if (sender as Syncfusion.XForms.Buttons.SfRadioButton == Econsultation && e.IsChecked != null && e.IsChecked.Value)
                {
                    bindingContext.AppointmentTypeChangeCommand.Execute("2");
                }
            }
        }
    }
}
