// Stands in for Syncfusion's SfRadioGroup (a layout of radio buttons, at most one of them checked) and SfRadioGroupKey (a group's key): nothing drawn.
using System.Collections.Generic;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class SfRadioGroup : StackLayout
    {
        readonly List<SfRadioButton> radios = new List<SfRadioButton>();

        public SfRadioGroup()
        {
            DescendantAdded += (s, e) =>
            {
                if (!(e.Element is SfRadioButton radio))
                    return;
                radios.Add(radio);
                radio.StateChanged += (b, a) =>
                {
                    if (a.IsChecked == true)
                        foreach (var other in radios.ToArray())
                            if (other != radio)
                                other.IsChecked = false;
                };
            };
            DescendantRemoved += (s, e) => radios.Remove(e.Element as SfRadioButton);
        }
    }

    public class SfRadioGroupKey
    {
    }
}
