/*
 * Holds one set of vital-sign readings for display. Each reading arrives as raw text in a
 * lowercase property, and a matching capitalised property returns that text passed through
 * DateHelper.ConvertNumberToArabic on each read; the empty setters ignore assignments. The
 * hospital name is chosen by app language, and VisitDate is separate display text that notifies
 * bindings.
 */
using CustomActions.Common.Cache;
using System;

namespace PHR_MVVM.Models.MedicalHistory
{
    public class DetailsOfVitalSignUIModel : BaseModel
    {
        public long id { get; set; }
        public DateTime visitDate { get; set; }
        public string temp { get; set; }
        /// <summary>
        /// This class hands null, empty or non-numeric raw values to the converter as they are, so
        /// what comes back depends only on DateHelper.
        /// </summary>
        public string Temp { get { return CustomActions.Common.DateHelper.ConvertNumberToArabic(temp); } set { } }
        public string bloodPressure { get; set; }
        public string BloodPressure { get { return CustomActions.Common.DateHelper.ConvertNumberToArabic(bloodPressure); } set { } }
        public string pulseRate { get; set; }
        public string PulseRate { get { return CustomActions.Common.DateHelper.ConvertNumberToArabic(pulseRate); } set { } }
        public string respiratoryRate { get; set; }
        public string RespiratoryRate { get { return CustomActions.Common.DateHelper.ConvertNumberToArabic(respiratoryRate); } set { } }
        public string loc { get; set; }
        public string Loc { get { return CustomActions.Common.DateHelper.ConvertNumberToArabic(loc); } set { } }
        public string cvp { get; set; }
        public string CVP { get { return CustomActions.Common.DateHelper.ConvertNumberToArabic(cvp); } set { } }
        public string spO2 { get; set; }
        public string SpO2 { get { return CustomActions.Common.DateHelper.ConvertNumberToArabic(spO2); } set { } }
        public string pain { get; set; }
        public string Pain { get { return CustomActions.Common.DateHelper.ConvertNumberToArabic(pain); } set { } }

        public string hospitalNameAr { get; set; }
        public string hospitalNameEn { get; set; }
        private string _visitDate;
        /// <summary>
        /// Not computed from visitDate. It raises a change notification for "VisitDate" on every
        /// set.
        /// </summary>
        public string VisitDate
        {
            get
            {
                return _visitDate;
            }
            set
            {
                _visitDate = value;
                RaisePropertyChanged("VisitDate");
            }
        }
        public string HospitalName { get { return ApplicationProperties.Language == "ar" ? hospitalNameAr : hospitalNameEn; } set { } }
    }
}
