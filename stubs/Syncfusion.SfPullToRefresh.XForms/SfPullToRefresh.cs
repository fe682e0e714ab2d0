// Stands in for Syncfusion's SfPullToRefresh: a ContentView showing its content (the app's XAML only declares the namespace).
using Xamarin.Forms;

namespace Syncfusion.SfPullToRefresh.XForms
{
    public class SfPullToRefresh : ContentView
    {
    }
}
