using PHR_MVVM.Models;
using PHR_MVVM.ViewModels.GalteRiaTabbedPage;
using Syncfusion.SfPdfViewer.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.GalteRiaTabbedPage
{
    public partial class EGPDashBoard : BaseContentPage
    {
    }
}
