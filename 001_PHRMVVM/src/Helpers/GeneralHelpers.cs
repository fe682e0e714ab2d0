using System;
using System.Globalization;
using System.Linq;
using CustomActions.Common;
using CustomActions.Common.Translation.Resx;

namespace PHR_MVVM.Helpers
{
    /// <summary>
    /// Display text helpers for dates, times and digits. Article texts are Arabic whatever the app
    /// language, so the Article helpers always write Arabic; the others follow the app language.
    /// </summary>
    public static class GeneralHelpers
    {
        static readonly string[] ArabicMonths = { "يناير", "فبراير", "مارس", "أبريل", "مايو", "يونيو", "يوليو", "أغسطس", "سبتمبر", "أكتوبر", "نوفمبر", "ديسمبر" };

        /// <summary>"12" gives "١٢" always.</summary>
        public static string ArticleArabicDigits(this string text) =>
            text == null ? null : new string(text.Select(c => c >= '0' && c <= '9' ? (char)('\u0660' + c - '0') : c).ToArray());

        /// <summary>Month number "3" gives "مارس".</summary>
        public static string ConvertMonthToArabicForArticle(this string month) => ArabicMonths[int.Parse(month) - 1];

        /// <summary>Digits in the app language.</summary>
        public static string DigitsLocalizationHandler(this string text) => DateHelper.ConvertNumberToArabic(text);

        /// <summary>An English date text such as "05 Mar" in the app language.</summary>
        public static string DateTextHandler(this string date) => DateHelper.ConvertStringEnglishDateToArabic(date);

        /// <summary>An English time text such as "10:30 AM" in the app language.</summary>
        public static string TimeTextHandler(this string time) => DateHelper.convertEnglishTimeToArabic(time);

        /// <summary>"Mar 05", or "مارس ٠٥" in Arabic.</summary>
        public static string ConvertDateToMonthNameAndDay(this DateTime date) =>
            DateTextHandler(date.ToString("MMM dd", CultureInfo.InvariantCulture));

        /// <summary>"Today", "Tomorrow" or the weekday's name, in the app language.</summary>
        public static string GetDayName(this DateTime date) =>
            date.Date == DateTime.Today ? Resource.Today
            : date.Date == DateTime.Today.AddDays(1) ? Resource.Tomorrow
            : Resource.ResourceManager.GetString(date.DayOfWeek.ToString(), Resource.Culture);

        /// <summary>True when the text holds Arabic letters.</summary>
        public static bool IsRtl(this string text) => text.Any(c => c >= '\u0600' && c <= '\u06FF' && !char.IsDigit(c));

        /// <summary>True when the text is only digits (Western or Arabic).</summary>
        public static bool IsNumber(this string text) => text.Length > 0 && text.All(char.IsDigit);
    }
}
