/*
 * Represents one home-care shift period with start and end times, an order number and three
 * settable display values for background, border and validity. ShiftName is rebuilt from TimeFrom
 * and TimeTo on every read, so it always matches them. The three display values start as "White",
 * "#045dad" and true and change only through their setters.
 */
using CustomActions.Common;
using CustomActions.Common.Cache;
using Newtonsoft.Json;
using System;

namespace PHR_MVVM.Models.HomeCare
{
    public class HomeCareShiftPeriodUIModel : BaseModel
    {
        public int Id { get; set; }
        public TimeSpan TimeTo { get; set; }
        public TimeSpan TimeFrom { get; set; }
        public int OrderNum { get; set; }
        public string ShiftName
        {
            get
            {
                // Each time is added to today's midnight so that it can be formatted as a 12-hour
                // clock. In an English culture, TimeFrom 09:00 and TimeTo 17:30 give "09:00 AM"
                // and "05:30 PM", and each half is passed through ConvertNumberToArabic before
                // they are joined. A TimeSpan of 24 hours or more spills into a later day, which
                // the format does not show.
                DateTime result = DateTime.Today;
                result = result.Add(TimeFrom);
                string FromTime = DateHelper.ConvertNumberToArabic(result.ToString("hh:mm tt"));
                result = DateTime.Today;
                result = result.Add(TimeTo);
                return FromTime + " - " + DateHelper.ConvertNumberToArabic(result.ToString("hh:mm tt"));
            }
        }
        private string _bgColor = "White";
        public string BackGroundColor
        {
            get
            {
                return _bgColor;
            }
            set
            {
                SetProperty(ref _bgColor, value);
            }
        }

        private string borderColor = "#045dad";
        public string BorderColor
        {
            get
            {
                return borderColor;
            }
            set
            {
                SetProperty(ref borderColor, value);
            }
        }

        private bool _ValidTime = true;
        public bool ValidTime
        {
            get
            {
                return _ValidTime;
            }
            set
            {
                SetProperty(ref _ValidTime, value);
            }
        }
    }
}
