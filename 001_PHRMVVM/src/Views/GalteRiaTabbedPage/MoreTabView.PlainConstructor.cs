/*
 * Gives this compiled-XAML page a parameterless constructor that only builds its markup, with
 * missing-XML-doc warnings suppressed.
 */
#pragma warning disable CS1591

using EPR_CustomComponents;
using PHR_MVVM.Services;
using PHR_MVVM.Utility;
using PHR_MVVM.ViewModels.GalteRiaTabbedPage;
using PHR_MVVM.ViewModels.NonTabbedViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.GalteRiaTabbedPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoreTabView : BaseContentPage
    {
        public MoreTabView()
        {
            // Builds the controls declared in the page's XAML; without this call the page shows
            // nothing.
            InitializeComponent();
        }
    }
}
