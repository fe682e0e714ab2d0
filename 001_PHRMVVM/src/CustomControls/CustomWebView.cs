/*
 * Adds nothing to WebView; the separate type can be targeted on its own.
 */
using Xamarin.Forms;

namespace PHR_MVVM.CustomControls
{
    public class CustomWebView : WebView
    {
    }
}
