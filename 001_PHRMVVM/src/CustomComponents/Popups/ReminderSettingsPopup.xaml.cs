/*
 * Code-behind for a popup that is a Frame, with its content built from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    
    public partial class ReminderSettingsPopup : Frame
    {
        public ReminderSettingsPopup()
        {
            // Builds the XAML-defined children; without this call the frame would be empty.
            InitializeComponent();
        }
    }
}
