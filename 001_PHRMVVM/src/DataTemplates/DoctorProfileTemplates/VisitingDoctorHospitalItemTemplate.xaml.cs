/*
 * A ScrollView whose content is declared in its paired XAML file, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.DataTemplates.DoctorProfileTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisitingDoctorHospitalItemTemplate : ScrollView
    {
        public VisitingDoctorHospitalItemTemplate()
        {
            // Builds the child views declared in that XAML.
            InitializeComponent();
        }
    }
}
