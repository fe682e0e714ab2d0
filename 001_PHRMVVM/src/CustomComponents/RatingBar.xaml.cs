/*
 * Code-behind for a Grid-based rating control whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RatingBar : Grid
    {
        public RatingBar()
        {
            // Builds the XAML-defined children before anything touches them.
            InitializeComponent();
        }
    }
}
