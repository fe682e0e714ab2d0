/*
 * Code-behind for a XAML-compiled StackLayout that builds its child views from markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.DataTemplates.DoctorProfileTemplates {

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarDayTemplate : StackLayout {

        public CalendarDayTemplate() {
            // Loads the compiled XAML; without this call the layout has no children.
            this.InitializeComponent();
        }
    }
}
