/*
 * Plain data for a treatment plan: user, name, specialty, physician, start date and description.
 * No change notifications.
 */
using System;

namespace PHR_MVVM.Models.CareCalendar
{
    public class TreatmentPlan
    {
        public string UserId { get; set; }
        public string PlanName { get; set; }
        public int SpecialtyId { get; set; }
        public string Physician { get; set; }
        public DateTime StartDate { get; set; }
        public string Description { get; set; }
    }
}
