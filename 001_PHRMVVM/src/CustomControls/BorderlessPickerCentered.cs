/*
 * Adds nothing to Picker; a second separate type from BorderlessPicker.
 */
using Xamarin.Forms;

namespace PHR_MVVM.CustomControls
{
    public class BorderlessPickerCentered:Picker
    {
    }
}
