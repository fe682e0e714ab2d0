using System;
using System.Globalization;
using System.Text.RegularExpressions;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;

namespace CustomActions.Common
{
    /// <summary>
    /// Date, time and number text for display. When the app language is Arabic, digits become
    /// Arabic-Indic digits and English month, day and AM/PM names become Arabic; in English the
    /// text is left as it is.
    /// </summary>
    public static class DateHelper
    {
        static readonly string[] ArabicMonths = { "يناير", "فبراير", "مارس", "أبريل", "مايو", "يونيو", "يوليو", "أغسطس", "سبتمبر", "أكتوبر", "نوفمبر", "ديسمبر" };
        static readonly string[] ArabicDays = { "الأحد", "الاثنين", "الثلاثاء", "الأربعاء", "الخميس", "الجمعة", "السبت" };
        static readonly Regex EnglishNames = new Regex(
            @"\b(January|February|March|April|May|June|July|August|September|October|November|December|Jan|Feb|Mar|Apr|Jun|Jul|Aug|Sep|Oct|Nov|Dec|Sunday|Monday|Tuesday|Wednesday|Thursday|Friday|Saturday|Sun|Mon|Tue|Wed|Thu|Fri|Sat|AM|PM)\b");

        static bool IsArabic => ApplicationProperties.Language == "ar";

        /// <summary>"12" gives "١٢" when the app is in Arabic.</summary>
        public static string ConvertNumberToArabic(string text)
        {
            if (text == null || !IsArabic)
                return text;
            var chars = text.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
                if (chars[i] >= '0' && chars[i] <= '9')
                    chars[i] = (char)('\u0660' + chars[i] - '0');
            return new string(chars);
        }

        /// <summary>Arabic-Indic (and Persian) digits back to 0-9, whatever the app language.</summary>
        public static string ConvertNumberToEnglish(string text)
        {
            if (text == null)
                return null;
            var chars = text.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (chars[i] >= '\u0660' && chars[i] <= '\u0669')
                    chars[i] = (char)('0' + chars[i] - '\u0660');
                else if (chars[i] >= '\u06F0' && chars[i] <= '\u06F9')
                    chars[i] = (char)('0' + chars[i] - '\u06F0');
            }
            return new string(chars);
        }

        /// <summary>"05 Mar 2024", or "٠٥ مارس ٢٠٢٤" in Arabic; no date gives an empty text.</summary>
        public static string ConvertDateToString(DateTime? date)
        {
            if (date == null)
                return string.Empty;
            var value = date.Value;
            return IsArabic
                ? ConvertNumberToArabic(value.ToString("dd", CultureInfo.InvariantCulture) + " " + ArabicMonths[value.Month - 1] + " " + value.Year)
                : value.ToString("dd MMM yyyy", CultureInfo.InvariantCulture);
        }

        /// <summary>"Tuesday, 05 March 2024", or the same in Arabic.</summary>
        public static string ConvertDateToString_DayName_Day_Month_Year(DateTime date) =>
            IsArabic
                ? ConvertNumberToArabic(ArabicDays[(int)date.DayOfWeek] + "، " + date.ToString("dd", CultureInfo.InvariantCulture) + " " + ArabicMonths[date.Month - 1] + " " + date.Year)
                : date.ToString("dddd, dd MMMM yyyy", CultureInfo.InvariantCulture);

        /// <summary>The date in the given format (default dd/MM/yyyy), with Western digits, for sending or keys.</summary>
        public static string GetStringDate(DateTime date, string format) =>
            date.ToString(format ?? "dd/MM/yyyy", CultureInfo.InvariantCulture);

        /// <summary>A date text written in English ("05 Mar 2024", "05/03/2024") shown in the app language.</summary>
        public static string ConvertStringEnglishDateToArabic(string date) => ToArabicNames(date);

        /// <summary>A time text written in English ("10:30 AM", "14:30") shown in the app language.</summary>
        public static string convertEnglishTimeToArabic(string time) => ToArabicNames(time);

        /// <summary>
        /// Name of a reminder time unit: 1 minutes, 2 hours, 3 days, 4 weeks, 5 months, 6 years;
        /// none gives an empty text, any other value the no-repeat text.
        /// </summary>
        public static string TranslateDurationInterval(int? unit)
        {
            if (unit == null)
                return string.Empty;
            switch (unit.Value)
            {
                case 1: return Resource.Minutes;
                case 2: return Resource.Hours;
                case 3: return Resource.Days;
                case 4: return Resource.Weeks;
                case 5: return Resource.Months;
                case 6: return Resource.Years;
                default: return Resource.NoRepeat;
            }
        }

        static string ToArabicNames(string text)
        {
            if (text == null || !IsArabic)
                return text;
            var names = CultureInfo.InvariantCulture.DateTimeFormat;
            var named = EnglishNames.Replace(text, m =>
            {
                if (m.Value == "AM") return "ص";
                if (m.Value == "PM") return "م";
                // A match is a whole English name or its three-letter short form.
                var month = Array.FindIndex(names.MonthNames, n => n.StartsWith(m.Value, StringComparison.Ordinal));
                return month >= 0 ? ArabicMonths[month] : ArabicDays[Array.FindIndex(names.DayNames, n => n.StartsWith(m.Value, StringComparison.Ordinal))];
            });
            return ConvertNumberToArabic(named);
        }
    }
}
