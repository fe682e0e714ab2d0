/*
 * Picker entry with a name, icon and state message, enabled unless IsEnable is set false.
 */
using Xamarin.Forms;

namespace PHR_MVVM.Models
{
    public class PickerUiOptions
    {
        public string Name { get; set; }
        public ImageSource Icon { get; set; }
        public string StateMsg { get; set; }
        public bool IsEnable { get; set; } = true;
    }
}
