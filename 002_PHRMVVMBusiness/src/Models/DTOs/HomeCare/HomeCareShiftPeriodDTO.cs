/*
 * One home-care shift period: an id, a TimeFrom to TimeTo range and an OrderNum.
 */
using System;

namespace PHR_MVVM.Business.Models.DTOs.HomeCare
{
    public class HomeCareShiftPeriodDTO
    {
        public int Id { get; set; }
        public TimeSpan TimeTo { get; set; }
        public TimeSpan TimeFrom { get; set; }
        public int OrderNum { get; set; }
    }
}
