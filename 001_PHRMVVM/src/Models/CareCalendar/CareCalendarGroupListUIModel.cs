/*
 * Groups care calendar records under a YearMonth key, with Groups returning the collection itself.
 */
using PHR_MVVM.Models.MedicalHistory;
using System.Collections.ObjectModel;

namespace PHR_MVVM.Models.CareCalendar
{
    public class CareCalendarGroupListUIModel : ObservableCollection<CareCalendarRecordModelUI>
    {
        public YearMonth YearMonth { get; set; }

        public ObservableCollection<CareCalendarRecordModelUI> Groups => this;
    }
}
