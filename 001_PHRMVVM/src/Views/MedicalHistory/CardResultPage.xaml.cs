/*
 * Page code-behind whose constructor only builds the controls declared in its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PHR_MVVM.ViewModels;
using PHR_MVVM.Models;

namespace PHR_MVVM.Views.MedicalHistory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardResultPage : CentralizedContentPage
    {
        public CardResultPage()
        {
            // Without this call the XAML layout is never loaded and the page stays empty.
            InitializeComponent();
        }
    }
}
