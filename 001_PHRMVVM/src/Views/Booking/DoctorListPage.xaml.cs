/*
 * Page code-behind that restyles three date tab buttons so the tapped one shows the dark main
 * color and the other two show white. It also handles a calendar tap by focusing the date picker's
 * inner input, logging an analytics event and marking the bound DoctorListViewModel's date as
 * coming from the calendar.
 */
using PHR_MVVM.CustomComponents;
using PHR_MVVM.Helpers;
using PHR_MVVM.Theme;
using PHR_MVVM.ViewModels.Booking;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Booking
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DoctorListPage : ContentPage
    {
        public DoctorListPage()
        {
            InitializeComponent();
        }

        private void HeaderBtnTapped(object sender, System.EventArgs e)
        {
            // The tab number comes from the tapped button's ClassId, so each tab button needs a
            // ClassId of "1", "2" or "3"; a non-Button sender or a non-numeric ClassId throws.
            int tabNo = int.Parse((sender as Button).ClassId);
            // Any other number matches no case and leaves every button's colors unchanged.
            switch(tabNo)
            {
                case 1:

                    FirstTabDateButton.BackgroundColor = XConfig.Instasnce.App_Dark_Main;
                    FirstTabDateButton.TextColor = XConfig.Instasnce.App_White;

                    // The chained assignment gives both unselected buttons the same white
                    // background.
                    SecondTabDateButton.BackgroundColor = ThirdTabDateButton.BackgroundColor = XConfig.Instasnce.App_White;
                    SecondTabDateButton.TextColor = ThirdTabDateButton.TextColor = XConfig.Instasnce.App_Dark_Main;

                    break;

                case 2:

                    SecondTabDateButton.BackgroundColor = XConfig.Instasnce.App_Dark_Main;
                    SecondTabDateButton.TextColor = XConfig.Instasnce.App_White;

                    FirstTabDateButton.BackgroundColor = ThirdTabDateButton.BackgroundColor = XConfig.Instasnce.App_White;
                    FirstTabDateButton.TextColor = ThirdTabDateButton.TextColor = XConfig.Instasnce.App_Dark_Main;


                    break;

                case 3:

                    ThirdTabDateButton.BackgroundColor = XConfig.Instasnce.App_Dark_Main;
                    ThirdTabDateButton.TextColor = XConfig.Instasnce.App_White;

                    FirstTabDateButton.BackgroundColor = SecondTabDateButton.BackgroundColor = XConfig.Instasnce.App_White;
                    FirstTabDateButton.TextColor = SecondTabDateButton.TextColor = XConfig.Instasnce.App_Dark_Main;

                    break;
            }
        }

        private void TapGestureRecognizer_CalenderTapped(object sender, System.EventArgs e)
        {

            XamDatePicker._InnerInput.Focus();
            // The next line requires the BindingContext to be a DoctorListViewModel; otherwise the
            // cast yields null and the assignment throws.
            EventsHelper.TrackEvent("DoctorsList_Calendar_Clicked", null);
            (BindingContext as DoctorListViewModel).IsDateFromCalendar = true;
        }
    }
}
