/*
 * Code-behind for a Frame view whose layout is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RiskBottomSheet : Frame
	{
		public RiskBottomSheet ()
		{
			// Loads the paired XAML content; skipping this call leaves the frame empty.
			InitializeComponent ();
		}
    }
}
