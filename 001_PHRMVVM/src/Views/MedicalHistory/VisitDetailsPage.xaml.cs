using PHR_MVVM.Infrastructure;
using Syncfusion.DataSource.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.MedicalHistory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisitDetailsPage : ContentPage
    {
        public VisitDetailsPage()
        {
            // Builds the controls declared in the page's XAML, which is compiled ahead of time.
            InitializeComponent();
        }
    }
}
