/*
 * Builds the UserMedicalRecord page, whose markup is compiled at build time, by loading its
 * XAML-defined controls when the page is constructed.
 */
using System.IO;
using PHR_MVVM.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.Core.XForms;
using SkiaSharp;
using PHR_MVVM.Business;
using Prism.Navigation;
using FFImageLoading.Forms;
using IDataStore = PHR_MVVM.Services.IDataStore;
using PHR_MVVM.ViewModels;
using FFImageLoading;
using ImageSource = Xamarin.Forms.ImageSource;
using Device = Xamarin.Forms.Device;
using PHR_MVVM.Business.Utils;
using PHR_MVVM.Business.Constants;
using System.Net.Http;
using MFilDosyaFormati = PHR_MVVM.Business.MFilDosyaFormati;
using Path = System.IO.Path;

namespace PHR_MVVM.Views.GalteRiaTabbedPage
{
    /// <summary>
    /// Interaction logic for UserMedicalRecord.xaml
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserMedicalRecord : BaseContentPage
    {
        public UserMedicalRecord()
        {
            // InitializeComponent is generated from the XAML and creates the declared controls.
            // Code that uses named elements must run after this call, or those fields are still
            // null.
            InitializeComponent();
        }
    }
}
