using PHR_MVVM.CustomComponents;
using PHR_MVVM.Interfaces;
using PHR_MVVM.ViewModels.MedicalHistory;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.MedicalHistory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisitDetailsPage : ContentPage
    {
        /// <summary>
        /// Page holds no logic here; binding context and behavior come from XAML or the caller.
        /// </summary>
        public VisitDetailsPage()
        {
            // Must run first so XAML-named elements exist before any code touches them.
            InitializeComponent();
        }
    }
}
