using System;
using Xamarin.Essentials;
using Xamarin.Forms;


namespace PHR_MVVM.Helpers
{
    public class ResponsiveHandling
    {
        /// <summary>
        /// Static fields are set once at type initialization and do not follow later rotation,
        /// culture or date changes.
        /// </summary>
        public static DateTime Today = DateTime.Today;

        public static FlowDirection DeviceFlow = Device.FlowDirection;
        public static string Devicelang = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
        /// <summary>
        /// MainDisplayInfo.Width is in physical pixels and is divided by Density to give layout units:
        /// a phone gets 72.5% of its width, a tablet 75% of its width.
        /// </summary>
        public static double DrProfileWidth = (Device.Idiom == TargetIdiom.Phone) ? DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density / 100 * 72.5 : DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density / 100 * 75;
        public static double ScreanWidth = DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density;
        public static double HalfScreanWidth = DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density / 2;
        public static double ScreanHeight = DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density;
        /// <summary>
        /// Subtracts a 66-unit header from the full display height.
        /// </summary>
        public static double ScreanHeightWithoutHeader = DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density - 66;
        public static double HalfScreanHeight = DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density / 2;
        public static double percentage = DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density / 100;
        public static double XPopupFooterImageWidth = (DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density /2 )- 40;


        /// <summary>
        /// Width percentages of the screen width in layout units: 80% on phones, 75% otherwise.
        /// </summary>
        private static double horizontalVisitingDoctorItemWidth = (Device.Idiom == TargetIdiom.Phone) ? percentage * 80 : percentage * 75;

        public static double HorizontalVisitingDoctorItemWidth { get => horizontalVisitingDoctorItemWidth; set => horizontalVisitingDoctorItemWidth = value; }
    }
}
