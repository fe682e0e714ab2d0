/*
 * Shows a list of specialties supplied through navigation and routes the user onward. Tapping a
 * specialty opens its doctor list, and the search command opens the specialty search; both carry
 * the consultation type. OnNavigatedTo reads the list and type only when a "specs" parameter is
 * present. It then derives the empty-view image, the empty-view text and the page title from the
 * type. Each arrival and each tap records an analytics event whose name depends on the type.
 */
using AutoMapper;
using PHR_MVVM.Models.Booking;
using Prism.Commands;
using System;
using System.Collections.ObjectModel;
using Microsoft.AppCenter.Analytics;
using Newtonsoft.Json;
using PHR_MVVM.Helpers;
using Prism.Navigation;
using CustomActions.Common;
using CustomActions.Common.Config;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Models;
using PHR_MVVM.Models.Search;
using PHR_MVVM.Abstractions;



namespace PHR_MVVM.ViewModels.Booking
{
    public class SpecialitiesViewModel : BaseViewModel
    {
        ObservableCollection<SpecialityUIModel> _specsList;
        public ObservableCollection<SpecialityUIModel> SpecialityList
        {
            get { return _specsList; }
            set { SetProperty(ref _specsList, value); }
        }
        string _EmptyViewMainMsg;
        string _EmptyViewImage;
        /// <summary>
        /// Holds the enum's default until an arrival with "specs" sets it; it decides the titles,
        /// images and analytics event names.
        /// </summary>
        public ConsultationTypeEnum ConsultaionType { get; set; }
        public string EmptyViewMainMsg
        {
            get { return _EmptyViewMainMsg; }
            set { SetProperty(ref _EmptyViewMainMsg, value); }

        }
        public string EmptyViewImage
        {
            get { return _EmptyViewImage; }
            set { SetProperty(ref _EmptyViewImage, value); }
        }

        public DelegateCommand NavigatSearchSpecialitiesCommand { get; }

        // Speciality Tap Command
        public DelegateCommand<object> TapSpecialityCommand { get; }

        /// <summary>
        /// Both commands are disabled through IsNotNavigating while a navigation is in progress.
        /// </summary>
        public SpecialitiesViewModel(IMapper mapper, INavigationService navigationService) : base(mapper, navigationService)
        {
            TapSpecialityCommand = new BaseCommandHandler<object>(TapSpecialityCommandExt, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            NavigatSearchSpecialitiesCommand = new BaseCommandHandler(NavigatSearchSpecialitiesCommandExt, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
        }



        private async void NavigatSearchSpecialitiesCommandExt()
        {
            // IsBusy is held across the awaited navigation, so a second trigger before the call
            // returns is ignored.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            NavigationParameters parms = new NavigationParameters()
            {
                {"consultationType", ConsultaionType }
            };

            await base.NavigateToAsync("SearchSpecialities", parms, isModal: true);
            // Reset once the navigation call returns, which lets this command open the search page
            // again.
            IsBusy = false;
        }

        /// <summary>
        /// The item must be a SpecialityUIModel. Any type other than Online is tracked under the
        /// physical event name.
        /// </summary>
        private async void TapSpecialityCommandExt(object item)
        {
            SpecialityUIModel searchSpecialty = item as SpecialityUIModel;
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("specialityID", searchSpecialty.SpecialityId);
            parameters.Add("specialityName", searchSpecialty.SpecialtyName);
            parameters.Add("consultationType", ConsultaionType);
            if (ConsultaionType==ConsultationTypeEnum.Online)
            {
                EventsHelper.TrackEvent("SpecialtiesList_Online_Clicked");
            }
            else
            {
                EventsHelper.TrackEvent("SpecialtyList_Physical_Clicked");
            }
            await NavigateToAsync("DoctorList", parameters, isModal: true);

        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if(parameters != null) { 
                // Parameters without "specs" leave the list, type, texts and title from an earlier
                // arrival untouched, while the display event below still fires.
                if (parameters.ContainsKey("specs"))
                {
                    SpecialityList = parameters.ContainsKey("specs") ? parameters.GetValue<ObservableCollection<SpecialityUIModel>>("specs") : (new ObservableCollection<SpecialityUIModel>());
                    // A "specs" key holding null still yields an empty list, so bindings never see
                    // a null list after this point.
                    if (SpecialityList == null)
                    {
                        SpecialityList = new ObservableCollection<SpecialityUIModel>();
                    }
                    // A missing type defaults to Physical. In the three choices below, any other
                    // value is treated as online; e.g. Online gives EmptyEConsultation.png,
                    // NoDoctorOnline and ConsultOnline.
                    ConsultaionType = parameters.ContainsKey("consultationType") ? parameters.GetValue<ConsultationTypeEnum>("consultationType") : ConsultationTypeEnum.Physical;
                    EmptyViewImage = ConsultaionType == ConsultationTypeEnum.Physical ? "emptytimeline.png" : "EmptyEConsultation.png";
                    EmptyViewMainMsg = ConsultaionType == ConsultationTypeEnum.Physical ? Resource.NoDoctorPhysical : Resource.NoDoctorOnline;
                    PageTitle = ConsultaionType == ConsultationTypeEnum.Physical ? Resource.Physical : Resource.ConsultOnline;
                }
            }
            // Fires on every arrival, returns included, using whichever type is stored at that
            // moment.
            if (ConsultaionType == ConsultationTypeEnum.Physical)
            {
                EventsHelper.TrackEvent("SpecialtyList_Physical_Displayed");
            }
            else
            {
                EventsHelper.TrackEvent("SpecialtyList_Online_Displayed");
            }
            // Raised on each arrival so bindings to IsLoggedUser read it again.
            RaisePropertyChanged("IsLoggedUser");
        }
    }
}
