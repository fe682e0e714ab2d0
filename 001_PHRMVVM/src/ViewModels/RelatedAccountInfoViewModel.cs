/*
 * Runs the form that adds a related account: first and second name, gender, relationship and
 * photo. OnNavigatedTo must run first, since it builds the validation rules and loads the
 * relationship lookup list; with no connection it returns before either. Submitting checks the
 * form, builds a RelatedAccountRequestDTO from the fields, the media helper's last file and
 * ApplicationProperties IDs, and posts it through RegisterationContext. On an OK response the
 * returned accounts replace RelatedAccounts, the singleton user info is flagged for a
 * related-users refresh, and the app goes to the home page. The name objects are replaced, not
 * mutated, so their setters also run the optional callBack.
 */
using AutoMapper;
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using Prism.Commands;
using Prism.Navigation;

using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.DTOs.Authentication;
using PHR_MVVM.Business.Models.DTOs.RelatedAccounts;
using PHR_MVVM.Business.Validations;
using PHR_MVVM.Helpers;
using PHR_MVVM.Interfaces;
using PHR_MVVM.Singletons;
using PHR_MVVM.Validations;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace PHR_MVVM.ViewModels
{

    public class RelatedAccountInfoViewModel : BaseViewModel
    {
        #region Fields

        readonly RegisterationContext RegisterationContext;
        /// <summary>
        /// Run whenever UserFirstName or UserSecondName is assigned a new object, including by
        /// SetValidationRules.
        /// </summary>
        public Action callBack;


        /// <summary>
        /// Holds the picked or preset photo files; PopulateRelatedUserDTO uses only the last one.
        /// </summary>
        IMediaHelper _mediaHelper;

        #endregion
        public IMediaHelper _MediaHelper
        {
            get
            {
                return _mediaHelper;
            }
            set
            {
                SetProperty<IMediaHelper>(ref _mediaHelper, value);
            }
        }

        /// <summary>
        /// Set to true by any failed form check.
        /// </summary>
        bool isRelationShipPickerInValid;
        public bool IsRelationShipPickerInValid
        {
            get
            {
                return isRelationShipPickerInValid;
            }
            set
            {
                SetProperty<bool>(ref isRelationShipPickerInValid, value);
            }
        }



        List<RelationShipLookUp> familyMemberLookup = new List<RelationShipLookUp>();
        public List<RelationShipLookUp> FamilyMemberLookup
        {
            get
            {
                return familyMemberLookup;
            }
            set
            {
                SetProperty<List<RelationShipLookUp>>(ref familyMemberLookup, value);
            }
        }


        RelationShipLookUp relationShipType;
        public RelationShipLookUp RelationShipType
        {
            get
            {
                return relationShipType;
            }
            set
            {
                SetProperty<RelationShipLookUp>(ref relationShipType, value);
            }
        }


        RelatedAccountRequestDTO relatedAccount;
        public RelatedAccountRequestDTO RelatedAccountUser
        {
            get
            {
                return relatedAccount;
            }
            set
            {
                SetProperty<RelatedAccountRequestDTO>(ref relatedAccount, value);

            }
        }

        ValidatableObject<string> userFirstName = new ValidatableObject<string>();
        public ValidatableObject<string> UserFirstName
        {
            get
            {
                return userFirstName;
            }
            set
            {
                SetProperty(ref userFirstName, value, () => callBack?.Invoke());
            }
        }


        ValidatableObject<string> userSecondName = new ValidatableObject<string>();
        public ValidatableObject<string> UserSecondName
        {
            get
            {
                return userSecondName;
            }
            set
            {
                SetProperty(ref userSecondName, value, () => callBack?.Invoke());
            }
        }


        string socialUserPhoto;
        public string SocialUserPhoto
        {
            get
            {
                return socialUserPhoto;
            }
            set
            {
                SetProperty<string>(ref socialUserPhoto, value);
            }
        }


        /// <summary>
        /// Fallback shown when navigation brings an empty social photo.
        /// </summary>
        string userPhoto = "DefaultUser";
        public string UserPhoto
        {


            get
            {
                return userPhoto;

            }
            set
            {
                SetProperty<string>(ref userPhoto, value);
            }
        }


        List<string> _GenderList;
        public List<string> GenderList
        {
            get
            {
                return _GenderList;
            }
            set
            {
                SetProperty<List<string>>(ref _GenderList, value);
            }
        }

        string _UserGender;
        public string UserGender
        {
            get
            {
                return _UserGender;
            }
            set
            {
                SetProperty<string>(ref _UserGender, value);
            }
        }

        bool _IsAddingRelatedAccount;
        public bool IsAddingRelatedAccount
        {
            get
            {
                return _IsAddingRelatedAccount;
            }
            set
            {
                SetProperty<bool>(ref _IsAddingRelatedAccount, value);
            }
        }

        /// <summary>
        /// Written only by IsValidRelatedDTO, which also returns the same value.
        /// </summary>
        bool isValidView;
        public bool IsValidView
        {
            get
            {
                return isValidView;
            }
            private set
            {
                SetProperty<bool>(ref isValidView, value);
            }
        }


        public string stringBase64image { get; set; }
        public string ReturnPage { get; set; }
        public DelegateCommand<object> SubmitButtonCommand { get; }
        public DelegateCommand<object> ChooseProfileImageCommand { get; }
        public DelegateCommand<object> UpdateUserNameCommand { get; set; }


        #region ctor
        public RelatedAccountInfoViewModel(RegisterationContext registerationContext, IMediaHelper mediaHelper, IMapper mapper, INavigationService navigationService, Action callBack = null) : base(mapper, navigationService)
        {

            RegisterationContext = registerationContext;
            _MediaHelper = mediaHelper;
            // The gender list holds localized strings; PopulateRelatedUserDTO maps them back to
            // IDs by comparing with Resource.Male.
            GenderList = new List<string>() { Resource.Male, Resource.Female };

            SubmitButtonCommand = new BaseCommandHandler<object>(
              async (obj) => await SubmitButtonCommandExecute(obj), null, ex => LogUnhandledException(ex)).
              ObservesCanExecute(() => IsNotNavigating);

            // Image choosing is handed to the media helper, whose collection
            // PopulateRelatedUserDTO reads.
            ChooseProfileImageCommand = new BaseCommandHandler<object>(
                async (obj) => await _MediaHelper.AddMediaFilesCommandExecute(obj), null, ex => LogUnhandledException(ex)).
                ObservesCanExecute(() => IsNotNavigating);
            // Re-runs the form check when an entry updates, so error flags follow typing.
            UpdateUserNameCommand = new BaseCommandHandler<object>(
               (obj) => UpdateEntriesActionMethod(obj), null, ex => LogUnhandledException(ex)).
               ObservesCanExecute(() => IsNotNavigating);
        }
        #endregion

        #region Methods

        void UpdateEntriesActionMethod(object obj)
        {
            IsValidRelatedDTO();
        }


        /// <summary>
        /// Call the API to Add New Related Account
        /// </summary>
        /// <returns></returns>
        async Task SubmitButtonCommandExecute(object obj)
        {

            try
            {

                if (!CheckNetworkConnection())
                    return;
                // IsBusy is set here and cleared on each exit path below, including the catch.
                IsBusy = true;
                // Hides the keyboard through the platform service before validating.
                DependencyService.Get<IKeyboardHelper>().HideKeyboard();
                if (!IsValidRelatedDTO())
                {
                    IsBusy = false;
                    return;
                }


                EventsHelper.TrackEvent("AddRelatedAccount_Submit_Clicked", null);
                var addRelatedAccount = PopulateRelatedUserDTO();
                // The response can be null; HandleCreateRelatedResponse and the check below both
                // guard for that.
                var createRelateddAccReponse = await RegisterationContext.AddRelatedAccountInof(addRelatedAccount);
                HandleCreateRelatedResponse(createRelateddAccReponse);
                // Related users are marked for refresh and the app goes home only when the request
                // succeeded.
                if (createRelateddAccReponse == null || createRelateddAccReponse.statusCode != System.Net.HttpStatusCode.OK)
                {
                    IsBusy = false;
                    return;
                }
                SingletonUserInfo.CurrentInstance.SetRelatedUsersNeedUpdateValue(true);
                await NavigateToHomePage();
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }


        /// <summary>
        /// Check if the form is valid
        /// </summary>
        /// <returns></returns>
        public bool IsValidRelatedDTO()
        {

            // If either name object is null, the method returns false without touching IsValidView
            // or the picker flag.
            if (UserFirstName != null && UserSecondName != null)
            {
                // Both names are validated before the test, so each field gets its own error
                // state, even when the first already failed.
                var isValidFirstName = UserFirstName.Validate();
                var isValidSecondName = UserSecondName.Validate();
                if (isValidFirstName && isValidSecondName && RelationShipType != null)
                {
                    // Assigns and returns in one step, so callers and bindings see the same
                    // result.
                    return IsValidView = true;
                }
                IsRelationShipPickerInValid = true;
                return IsValidView = false;
            }
            return false;
        }

        /// <summary>
        /// Populate dto to be sent to the api
        /// </summary>
        /// <returns></returns>
        RelatedAccountRequestDTO PopulateRelatedUserDTO()
        {
            var relatedAccount = new RelatedAccountRequestDTO();

            // Male maps to 1, any other non-null choice maps to 2, and no choice sends null.
            if (UserGender != null)
                relatedAccount.GenderId = UserGender == Resource.Male ? 1 : 2;
            else
                relatedAccount.GenderId = null;
            relatedAccount.FirstName = UserFirstName?.Value?.Trim();
            relatedAccount.SecondName = UserSecondName?.Value?.Trim();


            // The last media file wins, so a new pick replaces a preset social photo.
            var userImage = _MediaHelper.GetMediaFileCollection().LastOrDefault()?.Path;
            if (userImage != null)
                relatedAccount.ImageBase64 = userImage.Contains("http") ? (imgURLToStream(userImage)) : convertToBase64(userImage);

            relatedAccount.IsActive = true;
            relatedAccount.IsInsertedByRelated = true;
            relatedAccount.RelatedUserId = ApplicationProperties.RelatedUserID;
            // RelationShipType is non-null here, because submit only gets this far after
            // IsValidRelatedDTO passed.
            relatedAccount.RelatedId = RelationShipType.id;
            relatedAccount.UserId = ApplicationProperties.UserID;

            return relatedAccount;
        }

        void HandleCreateRelatedResponse(MainAccountWithRelated createRelatedResponse)
        {
            if (createRelatedResponse != null && createRelatedResponse.statusCode == System.Net.HttpStatusCode.OK)
            {
                // Accounts are replaced only when the result has more than one entry; zero or one
                // entry leave RelatedAccounts and HasRelated as they were.
                if (createRelatedResponse.result != null && createRelatedResponse.result.Count > 1)
                {
                    if (RelatedAccounts == null)
                    {
                        RelatedAccounts = new List<RelatedAccountResponseDTO>();
                    }
                    // Cleared before adding, so the list matches the response and holds no
                    // duplicates.
                    RelatedAccounts.Clear();
                    foreach (var item in createRelatedResponse.result)
                    {
                        RelatedAccounts.Add(item);
                    }
                    HasRelated = true;
                }
            }
        }

        string imgURLToStream(string URL)
        {
            try
            {

                WebClient client = new WebClient();
                // DownloadData is synchronous and blocks until the whole image has arrived.
                return Convert.ToBase64String(client.DownloadData(URL));


            }
            catch (Exception ex)
            {
                // A download failure is logged and turns into a null image, not an exception for
                // the caller.
                LogUnhandledException(ex);
            }
            return null;
        }

        string convertToBase64(string imagePath)
        {
            try
            {
                // Convert file into bytes
                byte[] imageBytes = File.ReadAllBytes(imagePath);

                // Convert bytes into base64 string
                var convertedBase64 = Convert.ToBase64String(imageBytes, 0, imageBytes.Length);

                return convertedBase64;

            }
            catch (Exception ex)
            {
                // A missing or unreadable file is logged and gives null, not an exception.
                LogUnhandledException(ex);
            }
            return null;
        }



        void SetValidationRules()
        {
            // Each name object gets an action that re-validates the object itself. The null check
            // covers the moment before the assignment has finished.
            UserFirstName = new ValidatableObject<string>(() =>
            {
                if (UserFirstName != null)
                    UserFirstName.Validate();
            })
            {
                // Starts empty, so IsEmptyValidationRule fails until a name is typed.
                Value = string.Empty
            };
            // First-name rules reject special characters, digits, emojis and an empty value.
            UserFirstName.Validations.Add(new IsContainSpecialCharRule() { });
            UserFirstName.Validations.Add(new ContainsNumbers() { });
            UserFirstName.Validations.Add(new ContainsEmojis());
            UserFirstName.Validations.Add(new IsEmptyValidationRule());

            UserSecondName = new ValidatableObject<string>(() =>
            {
                if (UserSecondName != null)
                    UserSecondName.Validate();
            })
            {
                Value = string.Empty
            };
            // The second name gets the same four rules as the first name.
            UserSecondName.Validations.Add(new IsContainSpecialCharRule() { });
            UserSecondName.Validations.Add(new ContainsNumbers() { });
            UserSecondName.Validations.Add(new ContainsEmojis());

            UserSecondName.Validations.Add(new IsEmptyValidationRule());
        }
        #endregion

        #region event Handler
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            // With no connection, the page keeps the rule-less name objects from the field
            // initializers and an empty lookup list.
            if (!CheckNetworkConnection())
                return;
            SetValidationRules();
            // The lookup is awaited before base.OnNavigatedTo and before the parameters are read.
            FamilyMemberLookup = await RegisterationContext.GetRelationShipLookupList();
            base.OnNavigatedTo(parameters);



            if (parameters != null && parameters.ContainsKey("AddingRelatedAccount"))
            {
                IsAddingRelatedAccount = parameters.GetValue<bool>("AddingRelatedAccount");
            }


            if (parameters != null && parameters.ContainsKey("socialPhoto"))
            {
                SocialUserPhoto = parameters.GetValue<string>("socialPhoto");

                // An empty social photo keeps the current UserPhoto, which is "DefaultUser" on
                // first entry.
                UserPhoto = string.IsNullOrEmpty(SocialUserPhoto) ? userPhoto : SocialUserPhoto;
                // Seeds the media helper with one file, so a submit without a new pick sends this
                // photo; an http path is downloaded at submit.
                _MediaHelper.SetCollections(new System.Collections.ObjectModel.ObservableCollection<Models.MediaFileUIModel>() { new Models.MediaFileUIModel() { Path = UserPhoto } }, null);
            }


            if (parameters != null && parameters.ContainsKey("ReturnPage"))
            {
                ReturnPage = parameters.GetValue<string>("ReturnPage");
            }
        }
        #endregion
    }
}
