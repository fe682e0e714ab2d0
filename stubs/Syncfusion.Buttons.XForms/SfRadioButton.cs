// Stands in for Syncfusion's SfRadioButton: a ToggleButton that a tap checks and never unchecks.
namespace Syncfusion.XForms.Buttons
{
    public class SfRadioButton : ToggleButton
    {
        protected override void OnTapped() => IsChecked = true;
    }
}
