/*
 * Shows the current user's favorite doctors. It lets the user open a doctor's profile, or remove a
 * doctor from favorites after a confirmation popup. The constructor wires up three commands and
 * starts loading the list at once; the view binds to that list through UserFavoriteDoctors.
 * Loading and removal both go through the injected UserFavoritesContext, using ActiveUserID when
 * it is set and UserID otherwise. A removal changes the bound collection only after the service
 * reports success. DeletefavoritePopVisible stops a second confirmation from opening while one is
 * already showing.
 */
using AutoMapper;
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Business.Models.DTOs.Doctor;
using Prism.Commands;
using Prism.Navigation;
using PHR_MVVM.CustomComponents.Popups;
using PHR_MVVM.Models;
using PHR_MVVM.Models.Reservation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using PHR_MVVM.Abstractions;
using Rg.Plugins.Popup.Services;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.UserFavorites;

namespace PHR_MVVM.ViewModels.FavoriteDoctors
{
    public class FavoriteDoctorsPageViewModel : BaseViewModel
    {
        #region Properties
        /// <summary>
        /// Service that both reads the favorites list and sends the unfavorite update; it is
        /// assigned once in the constructor.
        /// </summary>
        UserFavoritesContext userFavoritesContext;
        ObservableCollection<FavDoctorUIModel> userFavoriteDoctors;
        /// <summary>
        /// A single instance reused for every profile navigation: its fields are overwritten before
        /// each navigation, and the same object is passed as the navigation parameter.
        /// </summary>
        public ReservationParameterModel reservationParameterModel { get; set; }
        public DelegateCommand GetFavoriteDoctors { get; set; }

        public DelegateCommand<object> NavigateToDoctorProfileCommand { get; set; }

        public DelegateCommand<object> RemoveDoctorFromFavoritesCommand { get; set; }

        /// <summary>
        /// Null until the first successful load. Each load replaces it as a whole, and a removal
        /// changes it in place, so the bound list updates either way.
        /// </summary>
        public ObservableCollection<FavDoctorUIModel> UserFavoriteDoctors
        {
            get { return userFavoriteDoctors; }
            set
            {
                SetProperty(ref userFavoriteDoctors, value);
            }
        }

        DoctorDTO selectedItem;
        public DoctorDTO SelectedItem
        {
            get { return selectedItem; }
            set
            {
                SetProperty(ref selectedItem, value);
            }
        }

        string _emptyViewImage;
        public string EmptyViewImage
        {
            get { return _emptyViewImage; }
            set
            {
                SetProperty(ref _emptyViewImage, value);
            }
        }

        string _emptyViewText;
        public string EmptyViewText
        {
            get { return _emptyViewText; }
            set
            {
                SetProperty(ref _emptyViewText, value);
            }
        }

        /// <summary>
        /// Guard flag. It is set when a remove confirmation is requested and cleared by the cancel
        /// button, the confirm button, a background tap, the back button, or an exception while
        /// pushing the popup.
        /// </summary>
        private bool _DeletefavoritePopVisible;
        public bool DeletefavoritePopVisible
        {
            get { return _DeletefavoritePopVisible; }
            set { SetProperty(ref _DeletefavoritePopVisible, value); }
        }
        #endregion

        #region Ctor

        public FavoriteDoctorsPageViewModel(IMapper mapper, INavigationService navigationService, UserFavoritesContext userFavoritesContext) : base(mapper, navigationService)
        {
            PageTitle = Resource.FavoriteDoctors;
            reservationParameterModel = new ReservationParameterModel();
            EmptyViewText = Resource.NoFavoriteDoctorsToBeDisplayed;
            EmptyViewImage = "InClinicEmptyDoctor.png";
            this.userFavoritesContext = userFavoritesContext;
            GetFavoriteDoctors = new DelegateCommand(async () => await GetFavoriteDoctorsPerUser());
            // Both item commands can run only while IsNotNavigating is true. Prism re-checks that
            // whenever the property raises a change, so taps during a navigation are ignored.
            NavigateToDoctorProfileCommand = new BaseCommandHandler<object>(async (obj) => await NavigateToDoctorProfileCommandExecute(obj)).ObservesCanExecute(() => IsNotNavigating);
            RemoveDoctorFromFavoritesCommand = new BaseCommandHandler<object>(async (obj) => await RemoveDoctorFromFavoritesCommandExecute(obj)).ObservesCanExecute(() => IsNotNavigating);
            // Starts the load without awaiting it. The constructor returns once the load reaches
            // its first await, so UserFavoriteDoctors fills in later.
            GetFavoriteDoctors.Execute();
        }

        #endregion

        #region Methods

        private async Task NavigateToDoctorProfileCommandExecute(object obj)
        {
            // Taps on a null item, or on a doctor whose IsAvailable is false, do nothing.
            if (obj == null || !((FavDoctorUIModel)obj).IsAvailable) return;

            reservationParameterModel.doctorID = ((FavDoctorUIModel)obj).DoctorID;
            // The root page marker is fixed for this entry path, and the consultation type is
            // always Clinic here; both travel with the doctor id.
            reservationParameterModel.rootPage = "DoctorProfileFromFavoriteDoctors";
            reservationParameterModel.consultationType = ConsultationTypeEnum.Clinic;
            NavigationParameters parameters = new NavigationParameters()
                    {
                        { "reservationParameterModel", reservationParameterModel },

                    };

            // The connectivity check runs after the parameters are built. With no connection the
            // method returns without navigating, but the shared parameter model has already been
            // updated.
            if (!CheckNetworkConnection()) return;
            await NavigateToAsync("DoctorProfile", parameters);

        }

        private async Task RemoveDoctorFromFavoritesCommandExecute(object obj)
        {

            try
            {
                // Ignores repeat taps while a confirmation is already up, so only one popup is
                // pushed at a time.
                if (DeletefavoritePopVisible == true) return;

                DeletefavoritePopVisible = true;
                FavDoctorUIModel SelectedDoctor = obj as FavDoctorUIModel;
                if (SelectedDoctor != null)
                {
                    await PopupNavigation.Instance.PushAsync(new PopupDialog()
                    {
                        PopupDialogTitle = Resource.ConfirmationMsgTitle,
                        MsgBody = Resource.confirmationMsg,
                        ActionButtonText = Resource.Delete,
                        CancelButtonText = Resource.No,
                        CancelButtonCommand = new DelegateCommand(async () =>
                        {
                            // Cancel closes only the top popup and clears the guard, so the user
                            // can try the removal again.
                            await PopupNavigation.Instance.PopAsync(true);
                            DeletefavoritePopVisible = false;
                        }),
                        ActionButtonCommand = new DelegateCommand(async () =>
                        {
                            // Confirm closes every popup on the stack and clears the guard before
                            // the network call, so the guard is not held while the request runs.
                            await PopupNavigation.Instance.PopAllAsync(true);
                            DeletefavoritePopVisible = false;
                            IsBusy = true;
                            bool Response = false;
                            try
                            {
                                if (!CheckNetworkConnection())
                                {
                                    IsBusy = false;
                                    return;
                                }

                                // Same user choice as the load: the active user id when it is
                                // non-empty, otherwise the signed-in user id.
                                var userId = string.IsNullOrEmpty(ApplicationProperties.ActiveUserID) ? ApplicationProperties.UserID : ApplicationProperties.ActiveUserID;

                                UpdateFavDoctorsModel updateFavoriteDoctorModel = new UpdateFavDoctorsModel()
                                {
                                    DoctorId = SelectedDoctor.DoctorID,
                                    IsFavorite = false,
                                    UserId = userId
                                };

                                // Sends IsFavorite = false for this doctor. The local item is
                                // removed only when the call returns true, so a failed request
                                // leaves the list as the user sees it.
                                Response = await userFavoritesContext.UpdateUserFavoriteDoctors(updateFavoriteDoctorModel);
                                if (Response)
                                {
                                    UserFavoriteDoctors.Remove(SelectedDoctor);
                                }
                            }
                            catch (Exception ex)
                            {
                                // After an exception Response stays false, so the doctor remains
                                // in the list.
                                LogUnhandledException(ex);
                                IsBusy = false;
                            }
                            // Every path through the confirm handler ends with IsBusy false.
                            if (Response)
                            {
                                ShowAnimationOverlay = true;
                                ShowAnimationOverlay = false;
                                IsBusy = false;
                            }
                            else
                            {
                                IsBusy = false;
                            }
                        }),
                        BackgroundClickedCommand = new DelegateCommand(() =>
                        {
                            // A tap outside the popup only clears the guard; it does not pop
                            // anything here.
                            DeletefavoritePopVisible = false;
                        }),
                        PopUpBackButtonCommand = new DelegateCommand<object>(async (ob) =>
                        {
                            DeletefavoritePopVisible = false;
                            await PopupNavigation.Instance.PopAsync(true);
                        }),
                        IsCornerImageVisible = true,
                    });
                    // Runs once PushAsync completes, meaning once the popup is shown, not after
                    // the user answers it.
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                // Clears the guard so a failed push does not block later removal attempts.
                DeletefavoritePopVisible = false;
                LogUnhandledException(ex);
            }
        }

        private async Task GetFavoriteDoctorsPerUser()
        {
            // When offline, returns before IsBusy is set and leaves the current list untouched.
            if (!CheckNetworkConnection()) return;
            IsBusy = true;
            try
            {
                var userId = string.IsNullOrEmpty(ApplicationProperties.ActiveUserID) ? ApplicationProperties.UserID : ApplicationProperties.ActiveUserID;
                // The flag passed to the service is true only when Language is exactly "ar".
                bool itsArabic = ApplicationProperties.Language == "ar" ? true : false;
                List<FavDoctorDTO> FavoriteDoctorsList = await userFavoritesContext.GetFavoriteDoctorsPerUser(userId, itsArabic);
                // A null result keeps whatever list is already bound.
                if (FavoriteDoctorsList != null)
                {
                    // AutoMapper converts each DTO into a UI model. The collection is then
                    // replaced as a whole, which raises one property change for the view.
                    List<FavDoctorUIModel> FavoriteDoctorsModel = Mapper.Map<List<FavDoctorUIModel>>(FavoriteDoctorsList);
                    UserFavoriteDoctors = FavoriteDoctorsModel.ToObservableCollection();
                }
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
                IsBusy = false;
            }
            IsBusy = false;
        }
        #endregion
    }
}
