/*
 * Adds nothing to SearchBar; the separate type can be targeted on its own.
 */
using Xamarin.Forms;

namespace PHR_MVVM.CustomControls
{
    public class BorderlessSearchBar : SearchBar
    {
    }
}
