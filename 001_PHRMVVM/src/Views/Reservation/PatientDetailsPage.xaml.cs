/*
 * Fills the page's two step wizards with tab images and localized labels each time the page comes
 * on screen.
 */
using System.Collections.Generic;
using Bogus;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.CustomComponents;
using PHR_MVVM.CustomComponents.XWizard;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Reservation
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientDetailsPage : ContentPage
	{
		public PatientDetailsPage()
		{
			InitializeComponent();
		}


		protected override void OnAppearing()
		{
            base.OnAppearing();
			// Three steps are listed in order: patient information, payment, then confirmation.
			// Replacing the whole list on every appearance reads the Resource strings again, so
			// the labels follow the current culture.
			Wizard.ItemsSource = new List<XWizardItemModel>
			{
				new XWizardItemModel
				{
					XWizar_ItemImgSrc="PatientInformationTab.png",
					XWizar_ItemLabel=Resource.PatientInformation,

				},
				new XWizardItemModel
				{
					XWizar_ItemImgSrc="PaymentInformationTab.png",
					XWizar_ItemLabel=Resource.PaymentInfo,

				},
				new XWizardItemModel
				{
					XWizar_ItemImgSrc="ConfirmationTab.png",
					XWizar_ItemLabel=Resource.ConfirmReservation,

				}
			};

			// The home-care wizard has only two steps, starting with reservation details, and has
			// no payment or confirmation step.
			HomeCareWizard.ItemsSource = new List<XWizardItemModel>
			{
				new XWizardItemModel
				{
					XWizar_ItemImgSrc="ReservationIcon.png",
					XWizar_ItemLabel=Resource.ReservationDetails,

				},
				new XWizardItemModel
				{
					XWizar_ItemImgSrc="PatientInformationTab.png",
					XWizar_ItemLabel=Resource.PatientInformation,

				}
			};
		
		}
    }
}
