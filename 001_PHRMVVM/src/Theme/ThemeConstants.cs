using Xamarin.Forms;

namespace PHR_MVVM.Theme
{
    /// <summary>
    /// Fixed theme values that XAML reads with {x:Static}.
    /// </summary>
    public static class ThemeConstants
    {
        /// <summary>The light grey-blue background of the home screens.</summary>
        public static readonly Color ApkGreyBg = Color.FromHex("#F6FBFD");
    }
}
