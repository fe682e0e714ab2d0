/*
 * Builds the emergency content view from its XAML and mirrors it right-to-left when the cached
 * language setting is "ar".
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Emergency_Service
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmergencyView : ContentView
    {
        public EmergencyView()
        {
            InitializeComponent();


            // Checked only in the constructor, so changing the language later leaves views already
            // built unchanged.
            if (CustomActions.Common.Cache.ApplicationProperties.Language == "ar")
            {
                FlowDirection = FlowDirection.RightToLeft;
            }
        }

    }
}
