/*
 * Supplies the app's palette as bindable color properties on one shared instance, along with the
 * current language as a read-only value. Each color starts from a hex string, which is converted
 * through Xamarin.Essentials to a Xamarin.Forms Color when the type is first used and is held in a
 * static field. Setting a property overwrites that field and raises PropertyChanged with the
 * property's own name, so views bound to the instance repaint with the new color. Several
 * properties start with the same value but use separate fields, so changing one leaves the others
 * alone.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using CustomActions.Common.Cache;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PHR_MVVM.Theme
{
    /// <summary>
    /// Implements INotifyPropertyChanged so that bindings to Instasnce can pick up color changes at
    /// run time.
    /// </summary>
    public class XConfig : INotifyPropertyChanged
    {
        /// <summary>
        /// Created on the first access of Instasnce; the constructor is private, so that property
        /// is the only way to get an instance.
        /// </summary>
        private static XConfig instasnce;

        private XConfig()
        {

        }
        /// <summary>
        /// Creates the instance on the first read and returns the stored one afterwards.
        /// </summary>
        public static XConfig Instasnce =>  (instasnce == null) ?  instasnce = new XConfig() : instasnce;

        /// <summary>
        /// Read from ApplicationProperties.Language once, when the type is initialized. App_Lang
        /// has no setter and raises no change notification, so a later language change is not
        /// reflected here.
        /// </summary>
        private static string _App_Lang= ApplicationProperties.Language;

        public string App_Lang
        {
            get { return _App_Lang; }
        }

        /// <summary>
        /// Starts with the same hex value as _App_Light_Gray, but the two are independent fields.
        /// </summary>
        private static Color _App_Pale_Gray = (Color)ColorConverters.FromHex("#eff5f9");
        public Color App_Pale_Gray
        {
            get { return _App_Pale_Gray; }
            // Assigns the static field and then raises PropertyChanged with the name
            // App_Pale_Gray; every other color setter below follows this pattern.
            set { _App_Pale_Gray = value; OnPropertyChanged(); }
        }
        private static Color _App_Very_Dark_Main = (Color)ColorConverters.FromHex("#415468");
        public Color App_Very_Dark_Main
        {
            get { return _App_Very_Dark_Main; }
            set { _App_Very_Dark_Main = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Has the same starting value as _Diagnose_Color; changing App_Dark_Main does not change
        /// Diagnose_Color.
        /// </summary>
        private static Color _App_Dark_Main = (Color)ColorConverters.FromHex("#045dad");
        public Color App_Dark_Main
        {
            get { return _App_Dark_Main; }
            set { _App_Dark_Main = value; OnPropertyChanged(); }
        }
        private static Color _App_Light_Blue = (Color)ColorConverters.FromHex("#69B2F4");
        public Color App_Light_Blue
        {
            get { return _App_Light_Blue; }
            set { _App_Light_Blue = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Shares its hex digits, apart from letter case, with _CalendarMedication_Color.
        /// </summary>
        private static Color _App_Light_Main = (Color)ColorConverters.FromHex("#1196d8");
        public Color App_Light_Main
        {
            get { return _App_Light_Main; }
            set { _App_Light_Main = value; OnPropertyChanged(); }
        }
        private static Color _App_Mango = (Color)ColorConverters.FromHex("#fd9e29");
        /// <summary>
        /// The property is named App_mango with a lower-case m. Bindings must use that exact name,
        /// and it is also the name sent in PropertyChanged.
        /// </summary>
        public Color App_mango
        {
            get { return _App_Mango; }
            set { _App_Mango = value; OnPropertyChanged(); }
        }
        private static Color _App_Very_Light_Main = (Color)ColorConverters.FromHex("#e2f1ff");
        public Color App_Very_Light_Main
        {
            get { return _App_Very_Light_Main; }
            set { _App_Very_Light_Main = value; OnPropertyChanged(); }
        }
        private static Color _App_DarkGray = (Color)ColorConverters.FromHex("#8695a2");
        public Color App_DarkGray
        {
            get { return _App_DarkGray; }
            set { _App_DarkGray = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Its starting value matches _App_Pale_Gray.
        /// </summary>
        private static Color _App_Light_Gray = (Color)ColorConverters.FromHex("#eff5f9");
        public Color App_Light_Gray
        {
            get { return _App_Light_Gray; }
            set { _App_Light_Gray = value; OnPropertyChanged(); }
        }
        private static Color _App_Very_Light_Gray = (Color)ColorConverters.FromHex("#f7fbfd");
        public Color App_Very_Light_Gray
        {
            get { return _App_Very_Light_Gray; }
            set { _App_Very_Light_Gray = value; OnPropertyChanged(); }
        }
        private static Color _App_Border_Color = (Color)ColorConverters.FromHex("#859baa");
        public Color App_Border_Color
        {
            get { return _App_Border_Color; }
            set { _App_Border_Color = value; OnPropertyChanged(); }
        }
        private static Color _App_Black = (Color)ColorConverters.FromHex("#000000");
        public Color App_Black
        {
            get { return _App_Black; }
            set { _App_Black = value; OnPropertyChanged(); }
        }
        private static Color _App_DashBoard_Black = (Color)ColorConverters.FromHex("#00162c");
        public Color App_DashBoard_Black
        {
            get { return _App_DashBoard_Black; }
            set { _App_DashBoard_Black = value; OnPropertyChanged(); }
        }
        private static Color _App_White = (Color)ColorConverters.FromHex("#ffffff");
        public Color App_White
        {
            get { return _App_White; }
            set { _App_White = value; OnPropertyChanged(); }
        }
        private static Color _App_Yellow = (Color)ColorConverters.FromHex("#ffe200");
        public Color App_Yellow
        {
            get { return _App_Yellow; }
            set { _App_Yellow = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// The only color here taken from a Xamarin.Forms constant rather than a hex string.
        /// </summary>
        private static Color _App_Danger = Color.Red;
        public Color App_Danger
        {
            get { return _App_Danger; }
            set { _App_Danger = value; OnPropertyChanged(); }
        }
        private static Color _App_Warning = (Color)ColorConverters.FromHex("#ff6d3b");
        public Color App_Warning
        {
            get { return _App_Warning; }
            set { _App_Warning = value; OnPropertyChanged(); }
        }
        private static Color _App_Success = (Color)ColorConverters.FromHex("#8db93d");
        public Color App_Success
        {
            get { return _App_Success; }
            set { _App_Success = value; OnPropertyChanged(); }
        }
        private static Color _App_Info = (Color)ColorConverters.FromHex("#969696");
        public Color App_Info
        {
            get { return _App_Info; }
            set { _App_Info = value; OnPropertyChanged(); }
        }
        private static Color _Chronic_Color = (Color)ColorConverters.FromHex("#F7C234");
        public Color Chronic_Color
        {
            get { return _Chronic_Color; }
            set { _Chronic_Color = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Has the same hex digits, apart from letter case, as _Operation_Color, but the fields are
        /// separate.
        /// </summary>
        private static Color _Active_Color = (Color)ColorConverters.FromHex("#04AD6C");
        public Color Active_Color
        {
            get { return _Active_Color; }
            set { _Active_Color = value; OnPropertyChanged(); }
        }
        private static Color _darkIndigo77 = (Color)ColorConverters.FromHex("#0c233c");
        public Color DarkIndigo77 
        {
            get { return _darkIndigo77; }
            set { _darkIndigo77 = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Starts equal to _App_Dark_Main.
        /// </summary>
        private static Color _Diagnose_Color = (Color)ColorConverters.FromHex("#045dad");
        public Color Diagnose_Color
        {
            get { return _Diagnose_Color; }
            set { _Diagnose_Color = value; OnPropertyChanged(); }
        }

        private static Color _Lab_Color = (Color)ColorConverters.FromHex("#c1b967");
        public Color Lab_Color
        {
            get { return _Lab_Color; }
            set { _Lab_Color = value; OnPropertyChanged(); }
        }
        private static Color _Rad_Color = (Color)ColorConverters.FromHex("#696969");
        public Color Rad_Color
        {
            get { return _Rad_Color; }
            set { _Rad_Color = value; OnPropertyChanged(); }
        }
        private static Color _Medication_Color = (Color)ColorConverters.FromHex("#fa0000");
        public Color Medication_Color
        {
            get { return _Medication_Color; }
            set { _Medication_Color = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Separate from _Medication_Color; it starts from the same hex digits as _App_Light_Main.
        /// </summary>
        private static Color _CalendarMedication_Color = (Color)ColorConverters.FromHex("#1196D8");
        public Color CalendarMedication_Color
        {
            get { return _CalendarMedication_Color; }
            set { _CalendarMedication_Color = value; OnPropertyChanged(); }
        }

        private static Color _Operation_Color = (Color)ColorConverters.FromHex("#04ad6c");
        public Color Operation_Color
        {
            get { return _Operation_Color; }
            set { _Operation_Color = value; OnPropertyChanged(); }
        }
        private static Color _Procedure_Color = (Color)ColorConverters.FromHex("#d198fc");
        public Color Procedure_Color
        {
            get { return _Procedure_Color; }
            set { _Procedure_Color = value; OnPropertyChanged(); }
        }

        //شفت الممرضات
        private static Color _Nurse_Shifts_Option_Color = (Color)ColorConverters.FromHex("#3b3b3b");
        public Color Nurse_Shifts_Option_Color
        {
            get { return _Nurse_Shifts_Option_Color; }
            set { _Nurse_Shifts_Option_Color = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Written with eight hex digits instead of six, as is _darkSlateBlue_Color, so the extra
        /// pair of digits sets transparency.
        /// </summary>
        private static Color _warmGrey_Color = (Color)ColorConverters.FromHex("#33707070");
        public Color WarmGrey_Color
        {
            get { return _warmGrey_Color; }
            set { _warmGrey_Color = value; OnPropertyChanged(); }
        }
        private static Color _darkSlateBlue_Color = (Color)ColorConverters.FromHex("#4C173f65");
        public Color DarkSlateBlue_Color
        {
            get { return _darkSlateBlue_Color; }
            set { _darkSlateBlue_Color = value; OnPropertyChanged(); }
        }
        private static Color _Picker_Seperator_Color = (Color)ColorConverters.FromHex("#e2e2e2");
        public Color Picker_Seperator_Color
        {
            get { return _Picker_Seperator_Color; }
            set { _Picker_Seperator_Color = value; OnPropertyChanged(); }
        }

        private static Color _Pergnancy_Widget_Color = (Color)ColorConverters.FromHex("#de8e8e");
        public Color Pergnancy_Widget_Color
        {
            get { return _Pergnancy_Widget_Color; }
            set { _Pergnancy_Widget_Color = value; OnPropertyChanged(); }
        }
        private static Color _NewDarkBlue = (Color)ColorConverters.FromHex("#055EAE");
            
        public Color NewDarkBlue
        {
            get { return _NewDarkBlue; }
            set { _NewDarkBlue = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Raised by every color setter; App_Lang never raises it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name, so setters call this with no
        /// argument. When there are no subscribers, the null check makes it a no-op.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    }
}
