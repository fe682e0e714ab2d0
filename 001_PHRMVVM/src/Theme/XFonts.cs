/*
 * Supplies font family names and font sizes as bindable properties on one shared instance, and
 * switches them as a set when the layout direction or language changes. The family getters turn a
 * stored base name into the form each platform expects: on Android, the file name plus '#' plus
 * the family name; elsewhere, the name alone. Every setter stores the value and raises
 * PropertyChanged with its own name, so each switch call sends one notification per property it
 * assigns. Family names live in static fields, while sizes are instance fields of the single
 * instance.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace PHR_MVVM.Theme
{
    /// <summary>
    /// Internal, so only code in this assembly can reach Instasnce.
    /// </summary>
    internal class XFonts : INotifyPropertyChanged
    {
        private static XFonts instasnce;
        /// <summary>
        /// Creates the instance on the first read and returns the same one afterwards.
        /// </summary>
        public static XFonts Instasnce =>  (instasnce == null) ? instasnce = new XFonts() : instasnce;

        private XFonts()
        {
        }

        /// <summary>
        /// These are base family names without an extension. On Android, each getter builds the
        /// resource name from them by appending '.ttf#' and the name again.
        /// </summary>
        private static string thinFontName = "Montserrat-Thin";
        private static string lightFontName = "Montserrat-Light";
        private static string mediumFontName = "Montserrat-Medium";
        private static string regularFontName = "Montserrat-Regular";
        private static string semiBoldFontName = "Montserrat-SemiBold";
        private static string boldFontName = "Montserrat-Bold";
        private static string extraBoldFontName = "Montserrat-ExtraBold";

        /// <summary>
        /// Computed on every read and never notified. The Android value names the font file and the
        /// family, while other platforms get the family name alone.
        /// </summary>
        public string FontIconsFontFamilySolid =>  Device.RuntimePlatform == "Android" ? "fa-solid-900.ttf#fa-solid-900" : "FontAwesome5Free-Solid";
        /// <summary>
        /// Uses the same platform split for the light icon font, with an .otf file on Android.
        /// </summary>
        public string FontIconsFontFamilyLight =>  Device.RuntimePlatform == "Android" ? "FontAwesome5Pro-Light-300.otf#FontAwesome5Pro-Light-300" : "Font Awesome 5 Pro Light";
        public string ThinFont
        {
            get 
            {
                // Example: with the default name, this returns
                // 'Montserrat-Thin.ttf#Montserrat-Thin' on Android and 'Montserrat-Thin' on any
                // other platform.
                return Device.RuntimePlatform == "Android" ? thinFontName+".ttf#"+thinFontName : thinFontName;
            }
            set
            {
                // The setter stores the plain name, so callers pass names without '.ttf#'; the
                // getter adds the Android suffix again on each read.
                thinFontName = value;
                OnPropertyChanged();
            }
        }
        public string LightFont
        {
            get
            {
                 
                return Device.RuntimePlatform == "Android" ? lightFontName + ".ttf#" + lightFontName : lightFontName;
            }
            set
            {
                lightFontName = value;
                OnPropertyChanged();
            }
        }
        public string MediumFont
        {
            get 
            {
         
                return Device.RuntimePlatform == "Android" ? mediumFontName + ".ttf#" + mediumFontName : mediumFontName;
            }
            set
            {
                mediumFontName = value;
                OnPropertyChanged();
            }
        }
        public string RegularFont
        {
            get 
            {
         
                return Device.RuntimePlatform == "Android" ? regularFontName + ".ttf#" + regularFontName : regularFontName;
            }
            set
            {
                regularFontName = value;
                OnPropertyChanged();
            }
        }
        public string SemiBoldFont
        {
            get
            {
         
                return Device.RuntimePlatform == "Android" ? semiBoldFontName + ".ttf#" + semiBoldFontName : semiBoldFontName;
            }
            set
            {
                semiBoldFontName = value;
                OnPropertyChanged();
            }
        }
        public string BoldFont
        {
            get
            {
         
                return Device.RuntimePlatform == "Android" ? boldFontName + ".ttf#" + boldFontName : boldFontName;
            }
            set
            {
                boldFontName = value;
                OnPropertyChanged();
            }
        }
        public string ExtraBoldFont
        {
            get
            {
                return Device.RuntimePlatform == "Android" ? extraBoldFontName+".ttf#"+extraBoldFontName : extraBoldFontName;
            }
            set
            {
                extraBoldFontName = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Sizes start at the left-to-right values used by the direction switches, except
        /// SmallFontSize, which starts at 12 rather than 13.
        /// </summary>
        private double _XSmallFontSize = 10;
        public double XSmallFontSize
        {
            get { return _XSmallFontSize; }
            set { _XSmallFontSize = value; OnPropertyChanged(); }
        }
        private double _SmallFontSize = 12;
        public double SmallFontSize
        {
            get { return _SmallFontSize; }
            set { _SmallFontSize = value; OnPropertyChanged(); }
        }
        private double _MedFontSize = 14;
        public double MedFontSize
        {
            get { return _MedFontSize; }
            set { _MedFontSize = value; OnPropertyChanged(); }
        }
        private double _LargFontSize = 18;
        public double LargFontSize
        {
            get { return _LargFontSize; }
            set { _LargFontSize = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// At 16, LargeSFontSize sits between MedFontSize and LargFontSize even though it is
        /// declared after LargFontSize.
        /// </summary>
        private double _LargeSFontSize = 16;
        public double LargeSFontSize
        {
            get { return _LargeSFontSize; }
            set { _LargeSFontSize = value; OnPropertyChanged(); }
        }

        private double _XLargFontSize = 20;
        public double XLargFontSize
        {
            get { return _XLargFontSize; }
            set { _XLargFontSize = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Sets all seven families in one call, raising seven notifications; sizes are left as they
        /// are.
        /// </summary>
        public void switchFonts(string thinFont, string lightFont, string mediumFont, string regularFont, string semiboldFont, string boldFont, string extraboldFont)
        {
            ThinFont = thinFont;
            LightFont = lightFont;
            MediumFont = mediumFont;
            RegularFont = regularFont;
            SemiBoldFont = semiboldFont;
            BoldFont = boldFont;
            ExtraBoldFont = extraboldFont;
        }
        /// <summary>
        /// The last argument is LargeSFontSize, not the one after lg. For example,
        /// updateFontSizes(10, 12, 14, 18, 20, 16) gives LargFontSize 18, XLargFontSize 20 and
        /// LargeSFontSize 16.
        /// </summary>
        public void updateFontSizes(double xs, double sm, double md, double lg, double xl ,double lgs)
        {
            XSmallFontSize = xs;
            SmallFontSize = sm;
            MedFontSize = md;
            LargFontSize = lg;
            LargeSFontSize=lgs;
            XLargFontSize = xl;
        }

        /// <summary>
        /// Acts only on two pairs: right-to-left with 'ar' and left-to-right with 'en'. Any other
        /// pair, such as right-to-left with 'en', leaves fonts and sizes unchanged.
        /// </summary>
        public void switchFonts(FlowDirection direction,string language)
        {
            if (direction == FlowDirection.RightToLeft && language=="ar")
            {
                // In the Arabic set, LightFont and RegularFont both map to
                // Montserrat-Arabic-Light. Medium, SemiBold and Bold map to lighter Arabic
                // weights, with SemiBold and Bold sharing Montserrat-Arabic-Medium.
                ThinFont = "Montserrat-Arabic-Thin";
                LightFont = "Montserrat-Arabic-Light";
                RegularFont = "Montserrat-Arabic-Light";
                MediumFont = "Montserrat-Arabic-Regular";
                SemiBoldFont = "Montserrat-Arabic-Medium";
                BoldFont = "Montserrat-Arabic-Medium";
                ExtraBoldFont = "Montserrat-Arabic-Bold";
                XSmallFontSize = 10;
                SmallFontSize = 12;
                MedFontSize = 14;
                // LargFontSize drops to 14, equal to MedFontSize, and XLargFontSize to 18,
                // compared with 18 and 20 in the English branch.
                LargFontSize = 14;
                LargeSFontSize = 16;
                XLargFontSize = 18;
            }
            else if (direction == FlowDirection.LeftToRight && language=="en")
            {
                ThinFont = "Montserrat-Thin";
                MediumFont = "Montserrat-Medium";
                LightFont = "Montserrat-Light";
                RegularFont = "Montserrat-Regular";
                SemiBoldFont = "Montserrat-SemiBold";
                BoldFont = "Montserrat-Bold";
                ExtraBoldFont = "Montserrat-ExtraBold";
                XSmallFontSize = 10;
                SmallFontSize = 13;
                MedFontSize = 14;
                LargeSFontSize = 16;
                LargFontSize = 18;
                XLargFontSize = 20;
            }
        }
        /// <summary>
        /// Chooses by direction alone; FlowDirection.MatchParent, or any value besides the two
        /// tested, changes nothing.
        /// </summary>
        public void switchFonts(FlowDirection direction)
        {
            if (direction == FlowDirection.RightToLeft)
            {
                ThinFont               = "Montserrat-Arabic-Thin";
                LightFont              = "Montserrat-Arabic-Light";
                RegularFont            = "Montserrat-Arabic-Light";
                MediumFont             = "Montserrat-Arabic-Regular";
                SemiBoldFont           = "Montserrat-Arabic-Medium";
                // Differs from the language overload: here BoldFont and ExtraBoldFont both become
                // Montserrat-Arabic-SemiBold, instead of Medium and Bold.
                BoldFont               = "Montserrat-Arabic-SemiBold";
                ExtraBoldFont          = "Montserrat-Arabic-SemiBold";
                XSmallFontSize         = 10;
                SmallFontSize          = 12;
                MedFontSize            = 14;
                LargFontSize           = 14;
                LargeSFontSize         = 16;
                XLargFontSize          = 18;
            }
            else if (direction == FlowDirection.LeftToRight)
            {
                ThinFont               = "Montserrat-Thin";
                MediumFont             = "Montserrat-Medium";
                LightFont              = "Montserrat-Light";
                RegularFont            = "Montserrat-Regular";
                SemiBoldFont           = "Montserrat-SemiBold";
                BoldFont               = "Montserrat-Bold";
                ExtraBoldFont          = "Montserrat-ExtraBold";
                XSmallFontSize         = 10;
                SmallFontSize          = 13;
                MedFontSize            = 14;
                LargeSFontSize         = 16;
                LargFontSize           = 18;
                XLargFontSize          = 20;
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName supplies the property name, so assignments from the switch methods
        /// notify under ThinFont, LargFontSize and so on. With no subscribers, nothing is raised.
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
