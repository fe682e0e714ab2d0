/*
 * Builds the page from its XAML at runtime, then looks up four named elements and stores them in
 * fields for the page's code.
 */
using Xamarin.Forms;
namespace PHR_MVVM.Views.MyFavorites
{
    public partial class MyFavoritesPage : ContentPage
    {
		private void __InitComponentRuntime()
    {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(MyFavoritesPage));
            // These lookups must come after LoadFromXaml, because the named elements exist only
            // once the XAML tree has been built.
            RootPage = this.FindByName<ContentPage>("RootPage");
            FavDoctorsList = this.FindByName<StackLayout>("FavDoctorsList");
            ArticlesList = this.FindByName<CollectionView>("ArticlesList");
            EmergencySheet = this.FindByName<PHR_MVVM.CustomComponents.SheetContainer>("EmergencySheet");
        }
    }
}
