/*
 * A selectable treatment plan entry. PlanName and IsChecked notify bound views through
 * SetProperty. The id, specialty and start date are plain properties.
 */
using System;

namespace PHR_MVVM.Models.CareCalendar
{
    public class TreatmentPlanModelUI:BaseModel
    {
        private string planName;
        public string PlanName { get => planName; set => SetProperty(ref planName, value); }

        public int id { get; set; }
        public int? specialtyId { get; set; }
        public DateTime startDate { get; set; }
        private bool isChecked;

        public bool IsChecked { get => isChecked; set => SetProperty(ref isChecked, value); }
    }
}
