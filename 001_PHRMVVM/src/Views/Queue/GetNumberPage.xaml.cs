/*
 * Code-behind for a Xamarin.Forms page compiled from XAML, whose only behaviour is loading that
 * markup when constructed.
 */
using Prism.Navigation;
using PHR_MVVM.Theme;
using PHR_MVVM.ViewModels.Queue;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using CustomActions.Common;

namespace PHR_MVVM.Views.Queue
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GetNumberPage : ContentPage
    {
        public GetNumberPage()
        {
            // Builds the controls declared in XAML; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
