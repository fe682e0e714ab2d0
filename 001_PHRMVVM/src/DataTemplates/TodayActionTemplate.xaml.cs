/*
 * Code-behind for a StackLayout whose child views are declared in compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PHR_MVVM.Converters.TimeLineItemConverters;
using PHR_MVVM.Theme;

namespace PHR_MVVM.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TodayActionTemplate : StackLayout
    {
        public TodayActionTemplate()
        {
            // Without this call the layout stays empty and none of the XAML-declared children
            // exist.
            InitializeComponent();
        }
    }
}
