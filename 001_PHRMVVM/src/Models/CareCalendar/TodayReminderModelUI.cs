/*
 * Shapes one of today's reminders for display. It keeps Arabic and English copies of the name,
 * type and repeat unit, and computed getters choose between them by reading
 * ApplicationProperties.Language. NextTime and ReminderRepeat build display text from the start
 * time and repeat settings. No property raises change notifications.
 */
using CustomActions.Common;
using CustomActions.Common.Translation.Resx;
using System;

namespace PHR_MVVM.Models.CareCalendar
{
    public class TodayReminderModelUI
    {

        public string reminderNameEn { get; set; }
        public string reminderNameAr { get; set; }

        public string reminderTypeNameEn { get; set; }

        public string treatmentPlanRecordTypeImage { get; set; }

        public string reminderTypeAr { get; set; }
        public bool repeat { get; set; }
        public int repeatEvery { get; set; }
        public string repeatEveryNameEn { get; set; }

        public string repeatEveryNameAr { get; set; }

        public string RepeatUnit
        {
            get
            {
                return CustomActions.Common.Cache.ApplicationProperties.Language == "ar" ? repeatEveryNameAr : repeatEveryNameEn;
            }
        }
        public string Type
        {
            get
            {
                return CustomActions.Common.Cache.ApplicationProperties.Language == "ar" ? reminderTypeAr : reminderTypeNameEn;
            }
        }

        /// <summary>
        /// Falls back to the English name for any language value other than "ar".
        /// </summary>
        public string Name { get { return CustomActions.Common.Cache.ApplicationProperties.Language == "ar" ? reminderNameAr : reminderNameEn; } }
        public string Image { get; set; }
        public TimeSpan reminderStartTime { get; set; }

        /// <summary>
        /// In Arabic, the TimeSpan's own text, such as "14:30:00", goes to the converter. Otherwise
        /// the span is added to today's midnight and printed on a 12-hour clock, such as "02:30
        /// PM", using the current culture's AM/PM marker.
        /// </summary>
        public string NextTime
        {
            get
            {
                return CustomActions.Common.Cache.ApplicationProperties.Language == "ar" ?
                DateHelper.convertEnglishTimeToArabic(reminderStartTime.ToString()) :
                DateTime.Today.Add(reminderStartTime).ToString("hh:mm tt");
            }
        }

        /// <summary>
        /// repeatEvery is a non-nullable int here, so it is always converted. The unit text comes
        /// from the localized names, not from a code lookup.
        /// </summary>
        public string ReminderRepeat
        {
            get
            {
                if (!repeat) return Resource.NoRepeat;
                return Resource.TodayReminderRepeatevery + " " + DateHelper.ConvertNumberToArabic(repeatEvery.ToString()) + " " + RepeatUnit;
            }
        }

    }
}
