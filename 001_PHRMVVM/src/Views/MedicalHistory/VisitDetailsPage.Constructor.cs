/*
 * Builds the page from its XAML layout, hides the navigation bar and back button, then gives
 * ListOfRecords an item template produced by LoadDataTemplate.
 */
using PHR_MVVM.Converters;
using PHR_MVVM.Converters.TimeLineItemConverters;
using PHR_MVVM.CustomComponents;
using PHR_MVVM.Effects;
using PHR_MVVM.Theme;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.MedicalHistory
{
    public partial class VisitDetailsPage : ContentPage
    {        
        public VisitDetailsPage ()
		{
			InitializeComponent ();
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);
            // InitializeComponent must run first so ListOfRecords exists; the DataTemplate calls
            // LoadDataTemplate each time it builds an item view.
            ListOfRecords.ItemTemplate = new DataTemplate(LoadDataTemplate);
		}
	}
}
