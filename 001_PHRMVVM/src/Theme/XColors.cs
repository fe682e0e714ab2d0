using Xamarin.Forms;

namespace PHR_MVVM.Theme
{
    /// <summary>Theme colours read in code (CutomTabView's default background); the same values as App.xaml's.</summary>
    public static class XColors
    {
        public static readonly Color LightBlue = Color.FromHex("#E2F1FF");
    }
}
