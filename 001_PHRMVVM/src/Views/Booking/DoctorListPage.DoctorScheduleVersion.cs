/*
 * Shows a doctor's header and starts an appointment booking for them. When the page appears, it
 * takes the input model from the bound view model, fills the degree, name and booking-for labels,
 * then looks up the practitioner profile to set the specialisation label. Tapping the zoom
 * schedule option builds a booking input model from that stored input and opens the appointment
 * type selection page. The tap handler reads the input model that OnAppearing stores, so the page
 * must have appeared first.
 */
using PHR_MVVM.ViewModels.Booking;
using PHR_MVVM.ViewModels.Booking.Input;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static PHR_MVVM.Services.Booking.BookingService;

namespace PHR_MVVM.Views.Booking
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DoctorListPage : ContentPage
    {
        /// <summary>
        /// Reassigned on each OnAppearing and read by the tap handler; it is null until the page
        /// has appeared.
        /// </summary>
        public DoctorListInputModel DoctorListInputModel { get; set; }

        public DoctorListPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // The cast throws InvalidCastException if BindingContext is not a
            // DoctorListPageViewModel.
            DoctorListInputModel = ((DoctorListPageViewModel)this.BindingContext).DoctorListInputModel;

            doctorDeg.Text = DoctorListInputModel.PractitionerDegree;
            doctorName.Text = DoctorListInputModel.DisplayName;
            // A set PersonWithHealthRecordID selects the record holder's name, otherwise the
            // viewer's full name.
            lblBookingFor.Text = "Booking For: " +( DoctorListInputModel.PersonWithHealthRecordID != null ? DoctorListInputModel.PersonWithHealthRecordName : DoctorListInputModel.ViewerFullName);
            lblBookingZoomFor.Text = lblBookingFor.Text;

            #region Get Doctor Details

            try
            {
                DataManager dataManager = new DataManager(context);
                // FirstOrDefault gives null when no profile matches, which the next check handles.
                var practitionerProfile = dataManager.GetPractitionerProfiles(x => x.PractitionerID == DoctorListInputModel.PractitionerID).FirstOrDefault();
                // A profile whose ID is Guid.Empty counts as not found, so lblDoctorType keeps its
                // current text.
                if (practitionerProfile != null && practitionerProfile.PractitionerID != Guid.Empty)
                {
                    if (!string.IsNullOrEmpty(practitionerProfile.DoctorSpecialisation))
                    {
                        lblDoctorType.Text = practitionerProfile.DoctorSpecialisation;
                    }
                    else
                    {
                        // Used when the specialisation is null or empty.
                        lblDoctorType.Text = "General Physician";
                    }
                }
            }
            catch { }

            #endregion Get Doctor Details
        }

        private async void ZoomScheduleBookingSelection_Tapped(object sender, EventArgs e)
        {
            await Task.Delay(50);
            AppointmentBookingInputModel appointmentBookingInputModel = null;

            DoctorListInputModel.PrivateVisitAllowed = DoctorListInputModel.PrivateVisitAllowed.Trim();

            {
                var profile = await Helpers.Settings.CanSelectFamily(true);
                // A null profile, or one whose ID equals the signed-in ProfileID, leaves
                // PersonWithHealthRecordID null; any other profile's ID is passed on.
                appointmentBookingInputModel = new AppointmentBookingInputModel
                {
                    PractitionerID = DoctorListInputModel.PractitionerID,
                    PersonWithHealthRecordID = profile == null ? null : profile.ID == Helpers.Settings.ProfileID ? null : profile.ID,
                    DisplayName = DoctorListInputModel.DisplayName,
                    PractitionerDegree = DoctorListInputModel.PractitionerDegree,
                    DrImageUri = DoctorListInputModel.DrImageUri,
                };
                var appointmentTypeSelectionPage = new AppointmentTypeSelectionPage()
                {
                    AppointmentBookingInputModel = appointmentBookingInputModel
                };

                await MenuPage.ShowMasterDetailPage(appointmentTypeSelectionPage);
            }
        }
    }
}
