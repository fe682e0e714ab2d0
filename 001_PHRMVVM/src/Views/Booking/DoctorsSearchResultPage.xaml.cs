/*
 * A Xamarin.Forms page whose layout comes entirely from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#nullable disable
namespace PHR_MVVM.Views.Booking
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class DoctorsSearchResultPage : ContentPage
  {
    /// <summary>
    /// Builds the XAML-declared controls; without this call the page stays empty.
    /// </summary>
    public DoctorsSearchResultPage() =>
      this.InitializeComponent();
  }
}
