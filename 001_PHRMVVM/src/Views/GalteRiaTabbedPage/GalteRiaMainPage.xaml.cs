/*
 * Hosts a Syncfusion tab view whose five tabs build their content lazily. The constructor, tab
 * taps and selection changes each call GetItemContent only when an item's Content is still null,
 * so each tab view is created once per page instance. On a selection change the handler closes an
 * open sheet on the bound view model, then notifies the previous tab's view model through Prism's
 * OnNavigatedFrom and the new tab's through OnNavigatedTo. Back presses close emergency sheets or
 * return to the first tab, and send "Close" only from the first tab.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using CustomActions.Common.Translation;
using CustomActions.Common.Cache;
using Newtonsoft.Json;
using Syncfusion.XForms.TabView;

namespace PHR_MVVM.Views.GalteRiaTabbedPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GalteRiaMainPage : ContentPage
    {
        public static int _currentTabIndex = 0;
        /// <summary>
        /// Index of the tab last selected. It is static, so all instances of this page share it,
        /// and the selection handler reads it to notify the tab being left.
        /// </summary>
        public static int _navigatefromTabIndex = 0;
        public static View _currentTabItemContent;

        public GalteRiaMainPage()
        {
            InitializeComponent();

            // Only the initially selected tab is built here; the other tabs keep null Content
            // until they are tapped or selected.
            if (galteriaMainPageXAML.Items[galteriaMainPageXAML.SelectedIndex].Content == null)
            {
                galteriaMainPageXAML.Items[galteriaMainPageXAML.SelectedIndex].Content = GetItemContent(galteriaMainPageXAML.SelectedIndex);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The stored tab index is restored only once _currentTabItemContent has been set;
            // while it is null, the tab chosen in XAML stays selected.
            if (_currentTabItemContent != null)
            {
                galteriaMainPageXAML.SelectedIndex = _currentTabIndex;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        private void galteriaMainPageXAML_SelectionChanged(object sender, Syncfusion.XForms.TabView.SelectionChangedEventArgs e)
        {
            if (e == null || e.Index <= -1)
                return;
            // At most one sheet is closed per change, checked in this order: reminder, medical,
            // monitor queue.
            if (ToSetBindingContext() != null)
            {
                if (ToSetBindingContext().Timeline_ViewModel.ReminderPopup != null && ToSetBindingContext().Timeline_ViewModel.ReminderPopup.IsOpen)
                {
                    ToSetBindingContext().Timeline_ViewModel.ReminderPopup.CloseSheet();
                }
                else if (ToSetBindingContext().Timeline_ViewModel.MedicalPopup != null && ToSetBindingContext().Timeline_ViewModel.MedicalPopup.IsOpen)
                {
                    ToSetBindingContext().Timeline_ViewModel.MedicalPopup.CloseSheet();
                }
                else if (ToSetBindingContext().MonitorQueueSheet != null && ToSetBindingContext().MonitorQueueSheet.IsOpen)
                {
                    ToSetBindingContext().MonitorQueueSheet.CloseSheet();
                }
            }
            (galteriaMainPageXAML.Items[_navigatefromTabIndex].Content?.BindingContext as Prism.Navigation.INavigationAware)?.OnNavigatedFrom(null);
            var tempIndex = e.Index;
           
            _navigatefromTabIndex = e.Index;


            // Content is created before OnNavigatedTo runs, so the new tab's view model exists to
            // be notified.
            if (galteriaMainPageXAML.Items[tempIndex].Content == null)
            {
                galteriaMainPageXAML.Items[tempIndex].Content = GetItemContent(tempIndex);
            }

            (galteriaMainPageXAML.Items[galteriaMainPageXAML.SelectedIndex].Content?.BindingContext as Prism.Navigation.INavigationAware)?.OnNavigatedTo(null);
        }

        public PHR_MVVM.ViewModels.GalteRiaTabbedPage.GalteRiaMainPageViewModel ToSetBindingContext()
        {
            return this.BindingContext as PHR_MVVM.ViewModels.GalteRiaTabbedPage.GalteRiaMainPageViewModel;
        }

        protected override bool OnBackButtonPressed()
        {
            // An open emergency sheet is closed first, and the press is consumed.
            if (CloseEmergenysheet(galteriaMainPageXAML.SelectedIndex))
            {
                return true;
            }

            // Every path returns true, so default back handling never runs. On tab 1, open
            // timeline sheets are closed first, otherwise the page moves to tab 0. Any other
            // nonzero tab moves to tab 0, and tab 0 sends "Close".
            if (ToSetBindingContext().SelectedTabIndex == 1)
            {
                if (ToSetBindingContext().Timeline_ViewModel.CloseSheets()) return true;
                ToSetBindingContext().SelectedTabIndex = 0;
                return true;
            }
            else if (ToSetBindingContext().SelectedTabIndex != 0)
                ToSetBindingContext().SelectedTabIndex = 0;
            else
                MessagingCenter.Send(this, "Close");
            return true;
        }

        public bool CheckNetworkConnection()
        {
            var current = Connectivity.NetworkAccess;
            // Only full Internet access counts as connected; any other NetworkAccess value returns
            // false.
            if (current != NetworkAccess.Internet)
            {
                return false;
            }
            return true;
        }

        private void galteriaMainPageXAML_TabItemTapped(object sender, Syncfusion.XForms.TabView.TabItemTappedEventArgs e)
        {
            // Creates the tapped tab's content on demand, the same way the selection handler does.
            int index = galteriaMainPageXAML.Items.IndexOf(e.TabItem);
            if (galteriaMainPageXAML.Items[index].Content == null)
            {
                galteriaMainPageXAML.Items[index].Content = GetItemContent(index);
            }
        }

        View GetItemContent(int index)
        {
            switch (index)
            {
                case 0:
                    // Location is compared after lowercasing, so "KSA" also matches. A null
                    // Location falls through to EGPDashBoard.
                    if (CustomActions.Common.Cache.ApplicationProperties.Location?.ToLower() == "ksa")
                    {
                        return new KSADashBoard();
                    }
                    else
                    {
                        return new EGPDashBoard();
                    }

                case 1:
                    // Because content is cached, this event is tracked only when tab 1's view is
                    // first built for this page instance.
                    Helpers.EventsHelper.TrackEvent("CareTimeLine_MedicalRecord_Clicked", null);
                    return new UserMedicalRecord();

                case 2:
                    return new BookingTabView();

                case 3:
                    return new OffersTabView();
                case 4:
                    return new MoreTabView();

                // An index outside 0–4 falls back to the booking view.
                default:
                    return new BookingTabView();


            }

        }



        /// <summary>
        /// Reads the selected tab's IsEmergencySheet before running its close command, so the
        /// result reports whether a sheet was open. The command runs either way. Tab 0 and unknown
        /// indexes use the page view model's own sheet.
        /// </summary>
        bool CloseEmergenysheet(int index)
        {
            var samplePageVM = ((ViewModels.GalteRiaTabbedPage.GalteRiaMainPageViewModel)BindingContext);
            bool isEmergencySheet;
            switch (index)
            {
                case 1:
                    isEmergencySheet = samplePageVM.Timeline_ViewModel.IsEmergencySheet;
                    samplePageVM.Timeline_ViewModel.CloseEmergencyCommand.Execute();
                    break;
                case 2:
                    isEmergencySheet = samplePageVM.Booking_ViewModel.IsEmergencySheet;
                    samplePageVM.Booking_ViewModel.CloseEmergencyCommand.Execute();
                    break;
                case 3:
                    isEmergencySheet = samplePageVM.Offer_ViewModel.IsEmergencySheet;
                    samplePageVM.Offer_ViewModel.CloseEmergencyCommand.Execute();
                    break;
                case 4:
                    isEmergencySheet = samplePageVM.More_ViewModel.IsEmergencySheet;
                    samplePageVM.More_ViewModel.CloseEmergencyCommand.Execute();
                    break;
                default:
                    isEmergencySheet = samplePageVM.IsEmergencySheet;
                    samplePageVM.CloseEmergencyCommand.Execute();
                    break;
            };
            return isEmergencySheet;
        }
    }
}
