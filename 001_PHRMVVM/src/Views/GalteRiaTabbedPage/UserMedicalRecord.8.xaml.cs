using Prism.AppModel;
using Prism.Mvvm;
using PHR_MVVM.Business;
using PHR_MVVM.ViewModels.MyTask;
using PHR_MVVM.Views.MyCare;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.GalteRiaTabbedPage
{
    /// <summary>
    /// my medical records page class.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserMedicalRecord : BaseContentPage
    {
    }
}
