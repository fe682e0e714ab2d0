/*
 * Summary of a treatment plan: id, name, and an optional specialty and start date.
 */
using System;

namespace PHR_MVVM.Business.Models.DTOs.CareCalendar
{
    public class TreatmentPlanModel
    {
        public int id { get; set; }

        public string planName { get; set; }

        public int? specialtyId { get; set; }

        public DateTime? startDate { get; set; }
    }
}
