/*
 * Xamarin.Forms page code-behind whose XAML is compiled ahead of time; it adds no logic of its
 * own.
 */
using PHR_MVVM.Helpers;
using PHR_MVVM.ViewModels;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.MedicalHistory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddNewRecordPage : ContentPage
    {

        public AddNewRecordPage()
        {
            // Builds the controls declared in the page's XAML, so it must run before they are
            // used.
            InitializeComponent();
        }

    }
}
