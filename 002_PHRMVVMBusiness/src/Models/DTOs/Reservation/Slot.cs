/*
 * Describes one bookable time slot with start and end times, availability, and a formatted display
 * range.
 */
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Language;
using Newtonsoft.Json;
using System;

namespace PHR_MVVM.Business.Models.DTOs.Reservation
{
    public class Slot
    {
        public int slot_Id { get; set; }
        public TimeSpan Start_Date { get; set; }
        public TimeSpan End_Date { get; set; }
        /// <summary>
        /// Each TimeSpan is added to today's midnight and formatted with the 12-hour pattern "hh:mm
        /// tt", so a start of 14:30 gives "02:30 PM" before ConvertNumberToArabic runs; the two
        /// results are joined with " - ".
        /// </summary>
        public string DisplayingTime => CustomActions.Common.DateHelper.ConvertNumberToArabic(DateTime.Today.Add(Start_Date).ToString("hh:mm tt")) + " - " + CustomActions.Common.DateHelper.ConvertNumberToArabic(DateTime.Today.Add(End_Date).ToString("hh:mm tt"));
        public bool isAvailable { get; set; }



    }
}
