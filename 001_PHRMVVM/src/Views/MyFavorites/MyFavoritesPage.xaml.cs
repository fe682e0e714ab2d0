/*
 * Routes the hardware back button to the favorites view model's GoBackCommand, caching that view
 * model whenever the binding context changes.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PHR_MVVM.ViewModels.MyFavorites;

namespace PHR_MVVM.Views.MyFavorites {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MyFavoritesPage : ContentPage {
		MyFavoritesPageViewModel vm;

		public MyFavoritesPage() {
			InitializeComponent();
		}

		protected override void OnBindingContextChanged() {
			vm = (MyFavoritesPageViewModel)BindingContext;

			base.OnBindingContextChanged();
		}

		protected override bool OnBackButtonPressed() {
			if (vm != null)
				vm.GoBackCommand.Execute(null);

			// Returning true always suppresses the default page pop, even when vm is null.
			return true;
		}
	}
}
