/*
 * Maps readable names to icon-font glyph characters. Each field is a static readonly string
 * holding one code point from the Unicode private use range (U+E000 to U+F8FF). That range has no
 * standard meaning, so a character from it draws as an icon only in a label whose font defines it,
 * such as FAControl with its Font Awesome families. Views set a label's Text to one of these
 * fields. The class has no state and no logic, so adding an icon means adding one more field with
 * the code point the font uses.
 */
using System.Collections.Generic;

namespace PHR_MVVM.Theme
{
    /// <summary>
    /// Members are static readonly rather than const, so they can't serve as switch case labels or
    /// attribute arguments. XAML can still reach them as static fields through x:Static.
    /// </summary>
    public class FACodes
    {
        public static readonly string Search = "\uF002";
        public static readonly string Home = "\uF80C";
        public static readonly string MedicalFile = "\uF478";
        public static readonly string Profile = "\uF406";
        public static readonly string Bars = "\uF0C9";
        public static readonly string Bell = "\uF0F3";
        public static readonly string Share = "\uF064";
        public static readonly string UserPlus = "\uF234";
        public static readonly string AngleLeft = "\uF104";
        public static readonly string AngleRight = "\uF105";
        public static readonly string Plus = "\uF067";
        public static readonly string ChevronLeft = "\uF053";
        public static readonly string ChevronRight = "\uF054";
        public static readonly string ChevronUp = "\uF077";
        public static readonly string ChevronDown = "\uF078";
        public static readonly string Circle = "\uF111";
        public static readonly string MapMarkerAlt = "\uF3C5";
        public static readonly string Times = "\uF00D";
        public static readonly string Check = "\uF00C";
        public static readonly string Trash = "\uF1F8";
        public static readonly string Edit = "\uF044";
        public static readonly string Filter = "\uF0B0";
        public static readonly string Heart = "\uF004";
        public static readonly string RedoAlt = "\uF2F9";
        public static readonly string CalendarAlt = "\uF073";
        public static readonly string CheckCircle = "\uF058";
        public static readonly string ExclamationTriangle = "\uF071";
        public static readonly string TimesCircle = "\uF057";
        public static readonly string InfoCircle = "\uF05A";
        public static readonly string ExclamationCircle = "\uF06A";
        public static readonly string Save = "\uF0C7";
        public static readonly string Camera = "\uF030";
        public static readonly string MoneyBill = "\uF0D6";
        public static readonly string Video = "\uF03D";
        public static readonly string FileUpload = "\uF574";
        public static readonly string FileAlt = "\uF15C";
        /// <summary>
        /// Sync and Refresh further down hold the same code point, so both names draw the same
        /// glyph.
        /// </summary>
        public static readonly string Sync = "\uF021";
        public static readonly string NavigatorIcon = "\uF4D7";
        public static readonly string Ellipsis = "\uF142";
        public static readonly string BadgeMark = "\uF646";
        public static readonly string StarIcon = "\uF762";
        public static readonly string SadIcon = "\uF119";
        public static readonly string HappyIcon = "\uF582";
        public static readonly string User = "\uF007";
        public static readonly string SwitchAccount = "\uF364";
        public static readonly string SettingIcon = "\uF013";
        public static readonly string Logout = "\uF2F5";
        /// <summary>
        /// InviteFriends and People share this code point, so either name shows an identical icon.
        /// </summary>
        public static readonly string InviteFriends = "\uF0C0";
        /// <summary>
        /// Names from here on mix casing styles (clock, trash_can, Alarm_icon). C# names are
        /// case-sensitive, so every reference must match the casing shown.
        /// </summary>
        public static readonly string clock = "\uF017";
        public static readonly string angledown = "\uF107";
        public static readonly string angleup = "\uF106";
        public static readonly string People = "\uF0C0";
        public static readonly string Care = "\uF21E";
        public static readonly string Pdf= "\uF1C1";
        public static readonly string trash_can = "\uF2ED";
        public static readonly string Alarm_icon = "\uF34E";
        public static readonly string mortar_pestle = "\uF5A7";
        public static readonly string bell_slash = "\uF1F6";
        public static readonly string bells = "\uF77F";
        public static readonly string bell_on = "\uF8FA";
        public static readonly string chevron_circle_down = "\uF13A";
        public static readonly string chevron_circle_up = "\uF139";
        public static readonly string WhatsApp_Icon = "\uF40C";
        /// <summary>
        /// SirenOn is the one code point here below U+F000. It still sits inside the private use
        /// range and shows only if the loaded font file defines a glyph at that position.
        /// </summary>
        public static readonly string SirenOn = "\uE420";
        public static readonly string List = "\uF0CA";
        public static readonly string files_medical = "\uF7FD";
        public static readonly string Sync_alt = "\uF2F1";
        public static readonly string download = "\uF019";
        public static readonly string layer_group = "\uF5FD";
        public static readonly string user_doctor = "\uF0F0";
        public static readonly string calendar_day = "\uF783";
        public static readonly string Discount = "\uF335";
        public static readonly string eye = "\uF06E";
        public static readonly string eye_slash = "\uF070";
        public static readonly string notes_medical = "\uF481";
        public static readonly string thumbs_up = "\uF164";
        public static readonly string comment = "\uF075";
        public static readonly string Share_nodes = "\uF1E0";
        public static readonly string paper_plan = "\uF1D8";
        public static readonly string Refresh = "\uF021";
        public static readonly string sliders_h = "\uF1DE";

        public static readonly string Flag = "\uF024";
        public static readonly string World = "\uF57C";



    }
}
