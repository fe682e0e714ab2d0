// Stands in for Syncfusion's SfRadioGroup (a layout of radio buttons) and SfRadioGroupKey (a group's key): nothing drawn.
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class SfRadioGroup : StackLayout
    {
    }

    public class SfRadioGroupKey
    {
    }
}
