// Stands in for Xamarin.Essentials off a phone: ColorConverters.FromHex for "#RRGGBB" and "#AARRGGBB".
using System.Drawing;
using System.Globalization;

namespace Xamarin.Essentials
{
    public static class ColorConverters
    {
        public static Color FromHex(string hex)
        {
            var argb = uint.Parse(hex.TrimStart('#'), NumberStyles.HexNumber);
            return Color.FromArgb(unchecked((int)(hex.Length == 7 ? argb | 0xFF000000 : argb)));
        }
    }
}
