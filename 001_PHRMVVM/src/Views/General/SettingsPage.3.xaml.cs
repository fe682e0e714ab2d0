using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.General
{
    public partial class SettingsPage : ContentPage
	{
    }
}
