/*
 * Pairs a visit with a manual medical-history entry that starts as a new, empty object.
 */
using PHR_MVVM.Models.MedicalHistory;

namespace PHR_MVVM.ViewModels.MedicalHistory
{
    public class VisitAndManualEntryModel
    {
        public visitsUIModel Visit { get; set; }
        public MedicalHistoryUIModel ManualEntry { get; set; } = new MedicalHistoryUIModel();
    }
}
