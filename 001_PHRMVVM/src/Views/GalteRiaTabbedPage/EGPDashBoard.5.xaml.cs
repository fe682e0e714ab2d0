using DataStore.Entities.Models.EGPTopicDetailsModel;
using PHR_MVVM.Events;
using PHR_MVVM.Models;
using PHR_MVVM.ViewModels.GalteRiaTabbedPage;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.SfPdfViewer.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.GalteRiaTabbedPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EGPDashBoard : BaseContentPage
    {
    }
}
