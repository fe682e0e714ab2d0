/*
 * Code-behind whose one task is to fill the page's Wizard step strip. Each time the page appears
 * it gets three steps, and each step pairs an image file name with a localized label read from
 * Resource.
 */
using System.Collections.Generic;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.CustomComponents.XWizard;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Reservation
{
    /// <summary>
    /// The last booking step ("ConfrirmReservation"): the reservation to confirm; its view model submits it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmationDetailsPage : ContentPage
    {
        public ConfirmationDetailsPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The list is rebuilt on every OnAppearing rather than once in the constructor, so the
            // labels are read from Resource anew each time the page is shown. The items are listed
            // in step order.
            Wizard.ItemsSource = new List<XWizardItemModel>
            {
                new XWizardItemModel { XWizar_ItemImgSrc = "PatientInformationTab.png", XWizar_ItemLabel = Resource.PatientInformation },
                new XWizardItemModel { XWizar_ItemImgSrc = "PaymentInformationTab.png", XWizar_ItemLabel = Resource.PaymentInfo },
                new XWizardItemModel { XWizar_ItemImgSrc = "ConfirmationTab.png", XWizar_ItemLabel = Resource.ConfirmReservation }
            };
        }
    }
}
