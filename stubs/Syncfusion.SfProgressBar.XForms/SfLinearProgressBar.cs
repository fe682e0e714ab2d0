// Stands in for Syncfusion's linear progress bar: a Xamarin.Forms ProgressBar (the app's XAML only declares the namespace).
using Xamarin.Forms;

namespace Syncfusion.XForms.ProgressBar
{
    public class SfLinearProgressBar : Xamarin.Forms.ProgressBar
    {
    }
}
