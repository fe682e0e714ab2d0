using Prism.AppModel;
using Prism.Mvvm;
using PHR_MVVM.Business;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.GalteRiaTabbedPage
{
    /// <summary>
    /// my medical records page class.
    /// </summary>
    public partial class UserMedicalRecord : BaseContentPage
    {
    }
}
