/*
 * A Label that sets its FontFamily to the solid Font Awesome family on construction, so setting
 * Text to an FACodes string draws an icon. The three FA_ properties give per-platform font
 * references. On Android they use the "file.ttf#family name" form, and on other platforms the
 * plain family name.
 */
using Xamarin.Forms;

namespace PHR_MVVM.Theme
{
    public class FAControl : Label
    {
        private static FAControl instasnce;
        public FAControl()
        {
            FontFamily = FA_Solid;
        }

        /// <summary>
        /// Created on first read and reused afterwards. Callers can read FA_Light or FA_Regular
        /// through it without building their own label.
        /// </summary>
        public static FAControl Instasnce
        {
            get
            {
                if (instasnce is null)
                {
                    return instasnce = new FAControl();
                }
                return instasnce;
            }
        }

        public string FA_Solid
        {
            get
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    return "Font Awesome 5 Pro-Solid-900.ttf#Font Awesome 5 Pro-Solid-900";
                }
                return "Font Awesome 5 Pro Solid";
            }
        }

        public string FA_Light
        {
            get
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    return "Font Awesome 5 Pro-Light-300.ttf#Font Awesome 5 Pro-Light-300";
                }
                return "Font Awesome 5 Pro Light";
            }
        }

        public string FA_Regular
        {
            get
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    return "Font Awesome 5 Pro-Regular-400.ttf#Font Awesome 5 Pro-Regular-400";
                }
                return "Font Awesome 5 Pro Regular";
            }
        }

    }
}
