/*
 * Code-behind for a home-care reservation page. Each time the page appears, it moves a past
 * selected date forward to today, keeps the date picker from offering earlier dates and loads the
 * two-step wizard header. The view model controls the media picker sheet: its "CloseSheet" message
 * closes the sheet, and its media helper supplies the options before the sheet opens.
 */
using System;
using System.Collections.Generic;
using PHR_MVVM.CustomComponents.XWizard;
using PHR_MVVM.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.HomeCare
{
    public partial class HomeCareReservationDetails : CentralizedContentPage
    {
        public HomeCareReservationDetails()
        {
            InitializeComponent();
           
            // The subscription belongs to this page instance and reacts only to messages sent by a
            // HomeCareReservationDetailsViewModel.
            MessagingCenter.Subscribe<HomeCareReservationDetailsViewModel>(this, "CloseSheet", (s) =>
            {
                MediaPickerSheet.CloseSheet();
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The cast throws if BindingContext holds any other type.
            var viewModel = (HomeCareReservationDetailsViewModel)BindingContext;

            if (viewModel.SelectedDate.Date < DateTime.Now.Date)
            {

                // A date still at DateTime.MinValue is left unchanged. A real past date, such as
                // yesterday, becomes now, and the date-selected handler runs again for the new
                // date.
                if (viewModel.SelectedDate.Date != DateTime.MinValue)
                {
                    viewModel.SelectedDate = DateTime.Now;
                    viewModel.DateSelectedCommandExecute();
                }
            }

            // This runs after the correction above, so the selected date is never earlier than the
            // minimum.
            datePicker.MinimumDate = DateTime.Now;
            datePicker.Unfocus();

            // The list is rebuilt on every appearance and replaces any earlier list.
            Wizard.ItemsSource = new List<XWizardItemModel>()
            {
                new XWizardItemModel()
                {
                    XWizar_ItemImgSrc = "ReservationIcon.png",
                    XWizar_ItemLabel = CustomActions.Common.Translation.Resx.Resource.ReservationDetails
                },

                 new XWizardItemModel()
                {
                    XWizar_ItemImgSrc = "PatientInformationTab.png",
                    XWizar_ItemLabel = CustomActions.Common.Translation.Resx.Resource.PatientInformation
                }
            };
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        async void PickerItemTapped(object sender, System.EventArgs e)
        {
            ((HomeCareReservationDetailsViewModel)BindingContext)._MediaHelper.AddMediaOptions();
            // The options are added first so the sheet has them when it opens.
            await MediaPickerSheet.OpenSheet();
        }

        void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            datePicker.Focus();
        }
    }
}
