/*
 * Builds a medical record page: after loading its XAML, the constructor registers three item
 * templates as page resources, gives the calendar list its month header and reminder templates,
 * and mirrors the layout on iOS in Arabic.
 */
using CustomActions.Common.Cache;
using PHR_MVVM.CustomComponents;
using PHR_MVVM.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.GalteRiaTabbedPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserMedicalRecord : BaseContentPage
    {
        public UserMedicalRecord()
        {
            InitializeComponent();
            // ResourceDictionary.Add throws if a key already exists, so these keys must not also
            // be defined in the XAML.
            Resources.Add("VisitCardTemplate", CreateVisitCardTemplate());
            Resources.Add("ManualEntryItemTemplate", CreateManualEntryItemTemplate());
            Resources.Add("TodayActionTemplate", CreateTodayActionTemplate());
            CareCalendarList.GroupHeaderTemplate = CreateMonthHeaderTemplate();
            CareCalendarList.ItemTemplate = CreateReminderItemTemplate();
            if (ApplicationProperties.Language == "ar" && Device.RuntimePlatform == "iOS")
            {
                // A 180-degree Y rotation mirrors the whole page for right-to-left reading.
                RootPage.RotationY = 180;
            }
        }

        void MedicalRecordListScrolled(object sender, Xamarin.Forms.ItemsViewScrolledEventArgs e)
        {
            // Scrolled fires repeatedly during one gesture, so a single scroll can log many
            // events.
            EventsHelper.TrackEvent("MedicalRecord_Scroll_VerticalScroll");
        }
    }
}
