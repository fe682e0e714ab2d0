/*
 * Defines a Xamarin.Forms page whose XAML layout is compiled at build time and built when the page
 * is constructed.
 */
namespace PHR_MVVM.Views.Booking {


    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class BookingHomePage : global::Xamarin.Forms.ContentPage {

        public BookingHomePage() {
            // Elements named in the XAML stay null until this call runs, so code using them must
            // come after it.
            this.InitializeComponent();
        }
    }
}
