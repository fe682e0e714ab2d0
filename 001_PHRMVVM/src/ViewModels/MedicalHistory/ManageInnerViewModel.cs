/*
 * Drives the add and edit form for lab, radiology, operation and procedure records. OnNavigatedTo
 * edits a passed CardRecord or builds a new one, sets the labels from EntityName, and attaches the
 * empty-description rule. Attachments are managed by the injected media helper, and its
 * collections are copied back into CardRecord on save. EnableSaveRecord is recomputed from the
 * description rules and the privacy checkbox. A successful save maps the card to
 * MedicalRecordModel, stores it through the record context, and goes back with the records tab and
 * a flag telling the previous page whether to go back further.
 */
using AutoMapper;
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using System.Windows.Input;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Models.InnerPage;
using PHR_MVVM.Helpers;
using PHR_MVVM.Interfaces;
using MedicalRecordContext = PHR_MVVM.Business.Interfaces.MedicalRecordContext;
using PHR_MVVM.Models.InnerPage;
using PHR_MVVM.Validations;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using PHR_MVVM.Models;
using PHR_MVVM.Business.Validations;

namespace PHR_MVVM.ViewModels.MedicalHistory
{
    public class ManageInnerViewModel : BaseViewModel
    {
        #region Constructors

        public ManageInnerViewModel(MedicalRecordContext innerPageContext,
                                    IMediaHelper mediaHelper,
                                    IMapper mapper,
                                    INavigationService navigationService) : base(mapper, navigationService)
        {
            InnerPageContext = innerPageContext;
            _MediaHelper = mediaHelper;
            // Save and back run inside lambdas that await the private handlers; every command
            // except the privacy toggle is disabled while IsNotNavigating is false.
            SaveRecordCommand = new BaseCommandHandler<object>(async (obj) => await SaveRecordCommandExecute(obj)).ObservesCanExecute(() => IsNotNavigating);
            GoBackCommand = new BaseCommandHandler<object>(async (obj) => await GoBackCommandExecute(obj)).ObservesCanExecute(() => IsNotNavigating);
            // The media commands call the helper directly, so adding or deleting files changes the
            // helper's collections, not CardRecord, until a save copies them over.
            DeleteImageCommand = new BaseCommandHandler<object>(_MediaHelper.DeleteImageCommandExecute).ObservesCanExecute(() => IsNotNavigating);
            DeleteDocCommand = new BaseCommandHandler<object>(_MediaHelper.DeleteDoc).ObservesCanExecute(() => IsNotNavigating);
            AddMediaFilesCommand = new BaseCommandHandler<object>(_MediaHelper.AddMediaFilesCommandExecute).ObservesCanExecute(() => IsNotNavigating);
            AddDocFilesCommand = new BaseCommandHandler(_MediaHelper.AddDocFiles).ObservesCanExecute(() => IsNotNavigating);

            // A placeholder card gives the bindings an object before OnNavigatedTo replaces it
            // with the passed or newly built record.
            CardRecord = new InnerPageModel
            {
                MediaFiles = new ObservableCollection<MediaFileUIModel>(),
            };

            // CheckDescriptionValidation is handed to the validatable description; when it runs,
            // it copies the text into CardRecord and recomputes EnableSaveRecord.
            Description = new ValidatableObject<string>(CheckDescriptionValidation);

            PrivacyPolicyCheckedCommand = new DelegateCommand(() => PrivacyPolicyCheckedCommandExec());
            // The allowed date range is fixed at construction, from 100 years before now up to
            // now, so no future date fits.
            MaximumDate = DateTime.Now;
            MinimumDate = DateTime.Now.AddYears(-100);
        }

        #endregion Constructors

        #region Commands

        public DelegateCommand<object> SaveRecordCommand { get; }

        public DelegateCommand<object> DeleteImageCommand { get; }

        public DelegateCommand<object> DeleteDocCommand { get; set; }

        public DelegateCommand<object> AddMediaFilesCommand { get; }

        public DelegateCommand AddDocFilesCommand { get; set; }

        public DelegateCommand<object> GoBackCommand { get; }

        public DelegateCommand<string> CheckValidationCommand { get; }
        #endregion Commands
        #region ICommands
        public ICommand PrivacyPolicyCheckedCommand { get; set; }
        #endregion
        #region Properties
        public IMediaHelper _MediaHelper { get; set; }

        /// <summary>
        /// Any language other than "en" gets the Arabic agreement text.
        /// </summary>
        public string UploadFilesAgreementText => ApplicationProperties.Language == "en" ? ApplicationProperties.UploadMedicalFilesEn : ApplicationProperties.UploadMedicalFilesAr;

        private string SelectedTab { get; set; }

        /// <summary>
        /// Reading this property also recomputes EnableSaveRecord, using the value stored before
        /// any pending change.
        /// </summary>
        public bool IsPrivacyPolicyChecked
        {
            get
            {
                ValidateTheForm();
                return isPrivacyPolicyChecked;
            }
            set => SetProperty(ref isPrivacyPolicyChecked, value);
        }
        public InnerPageModel CardRecord
        {
            get => cardRecord;
            set => SetProperty(ref cardRecord, value);
        }

        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }

        public DateTime MinimumDate
        {
            get => minimumDate;
            set => SetProperty(ref minimumDate, value);
        }

        public DateTime MaximumDate
        {
            get => maximumDate;
            set => SetProperty(ref maximumDate, value);
        }

        public string ResultDescriptionTitle
        {
            get => resultDescriptionTitle;
            set => SetProperty(ref resultDescriptionTitle, value);
        }

        public string UploadNote
        {
            get => uploadNote;
            set => SetProperty(ref uploadNote, value);
        }

        public string UploadDocsNote
        {
            get => uploadDocsNote;
            set => SetProperty(ref uploadDocsNote, value);
        }

        public string ResultDescriptionPlaceholder
        {
            get => resultDescriptionPlaceholder;
            set => SetProperty(ref resultDescriptionPlaceholder, value);
        }

        public string ProviderTitle
        {
            get => providerTitle;
            set => SetProperty(ref providerTitle, value);
        }

        public string ProviderPlaceholder
        {
            get => providerPlaceholder;
            set => SetProperty(ref providerPlaceholder, value);
        }

        public string ResultPhotoAndFilesText
        {
            get => resultPhotoAndFilesText;
            set => SetProperty(ref resultPhotoAndFilesText, value);
        }

        public string ResultDocsText
        {
            get => resultDocsText;
            set => SetProperty(ref resultDocsText, value);
        }

        public string DateLabelText
        {
            get => dateLabelText;
            set => SetProperty(ref dateLabelText, value);
        }

        public ValidatableObject<string> Description
        {
            get => description;
            set => SetProperty(ref description, value);
        }

        public bool EnableSaveRecord
        {
            get => enableSaveRecord;
            set => SetProperty(ref enableSaveRecord, value);
        }

        #endregion Properties

        #region Fields

        private readonly MedicalRecordContext InnerPageContext;
        private bool isPrivacyPolicyChecked;
        private InnerPageModel cardRecord;
        private string title;
        private DateTime minimumDate;
        private DateTime maximumDate;
        private string resultDescriptionTitle;
        private string uploadNote;
        private string uploadDocsNote;
        private string resultDescriptionPlaceholder;
        private string providerTitle;
        private string providerPlaceholder;
        private string resultPhotoAndFilesText;
        private string resultDocsText;
        private string dateLabelText;
        private ValidatableObject<string> description;
        private bool enableSaveRecord;

        #endregion Fields

        private void PrivacyPolicyCheckedCommandExec()
        {
            // The read runs ValidateTheForm with the old value before the setter flips it;
            // EnableSaveRecord picks up the new value the next time the getter or ValidateTheForm
            // runs.
            IsPrivacyPolicyChecked = !IsPrivacyPolicyChecked;
        }

        #region Navigation interface

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // The stored tab decides the flag sent back after a successful save.
            if (parameters is not null && parameters.ContainsKey("selectedTab"))
            {
                SelectedTab = parameters.GetValue<string>("selectedTab");
            }
            // A CardRecord parameter means edit mode; when it is absent the value is null and add
            // mode builds a fresh card.
            CardRecord = parameters.GetValue<InnerPageModel>("CardRecord");

            if (CardRecord is null)
            {
                HandleAddMode();
            }
            else
            {
                HandleEditMode();
            }

            // Both branches above leave CardRecord non-null, so the assignment below has a target.
            // An unknown name sets only the upload notes and leaves the other labels as they were.
            var entityName = parameters.GetValue<string>("EntityName");
            SetLabelsText(entityName);
            CardRecord.EntityName = entityName;



            // Attaches the empty-text rule to the list the description is validated against.
            Description.Validations.Add(new IsEmptyValidationRule());
        }

        #endregion Navigation interface

        #region Privates

        private void CheckDescriptionValidation()
        {
            // Keeps the card's description in step with the edited text before revalidating, so a
            // save maps the latest value.
            CardRecord.Description = Description.Value;
            ValidateTheForm();
        }

        private async Task SaveRecordCommandExecute(object obj)
        {
            // Without a connection nothing happens; IsBusy then serves as a guard, so a second tap
            // during a save is ignored.
            if (!CheckNetworkConnection())
            {
                return;
            }
            if (IsBusy) return;
            IsBusy = true;

            handleTrackEvent();
            var isSaved = false;
            // Attachments live in the media helper while editing and are copied into the card just
            // before mapping, so files added or removed through the media commands are included.
            CardRecord.MediaFiles = _MediaHelper.GetMediaFileCollection();
            CardRecord.DocsFiles = _MediaHelper.GetDocsFilesollection();

            var medicalModel = Mapper.Map<MedicalRecordModel>(CardRecord);
            // The active user's id wins when set; otherwise the signed-in user's id is used.
            medicalModel.UserId = ApplicationProperties.ActiveUserID ?? ApplicationProperties.UserID;
            try
            {
                isSaved = await InnerPageContext.SaveMedicalRecordModel(medicalModel);
            }
            catch (Exception ex)
            {
                // A thrown save is logged and leaves isSaved false, so the check below returns
                // without navigating.
                IsBusy = false;
                LogUnhandledException(ex);
            }

            if (!isSaved)
            {
                IsBusy = false;
                return;
            }
            IsBusy = false;
            // The overlay is awaited before the singleton update and the back navigation start.
            await ShowAnimationOverLay();
            // The flag is false only when this form was opened with selectedTab "DashBoard".
            // FloatingButtonViewModel reacts to the key's presence in back-navigation parameters,
            // whatever its value.
            NavigationParameters parameters = new NavigationParameters
            {
                { ApplicationProperties.SelectedTabKey, ApplicationProperties.MedicalRecordsTabIndex },
                {
                    ApplicationProperties.BackFromSuccessAddingMedicalRecordKey,
                    SelectedTab == "DashBoard" ? false : true
                },
            };
            OpenSingletonUpdate();
            await GoBackAsync(keyValuePairs: parameters);
        }

        private void handleTrackEvent()
        {
            // A null or unknown entity name records no save event.
            switch (CardRecord.EntityName)
            {
                case "Lab":
                    EventsHelper.TrackEvent("LabResults_Save_Clicked");
                    break;

                case "Rad":
                    EventsHelper.TrackEvent("RadResults_Save_Clicked");
                    break;

                case "Operation":
                    EventsHelper.TrackEvent("OperationDetails_Save_Clicked");
                    break;

                case "Procedure":
                    EventsHelper.TrackEvent("ProcedureDetails_Save_Clicked");
                    break;

                default:
                    break;
            }
        }

        private async Task GoBackCommandExecute(object obj)
        {
            await GoBackAsync();
        }

        /// <summary>
        /// Copies the stored description into the validatable field and makes sure both attachment
        /// collections exist before handing them to the media helper, which the media commands and
        /// the save then use.
        /// </summary>
        private void HandleEditMode()
        {
            IsBusy = true;
            Description.Value = CardRecord.Description;
            if (CardRecord.MediaFiles is null)
            {
                CardRecord.MediaFiles = new ObservableCollection<MediaFileUIModel>();
            }
            if (CardRecord.DocsFiles is null)
            {
                CardRecord.DocsFiles = new ObservableCollection<MediaFileUIModel>();
            }

            _MediaHelper.SetCollections(cardRecord.MediaFiles, CardRecord.DocsFiles);

            IsBusy = false;
        }

        private void HandleAddMode()
        {
            CardRecord = new InnerPageModel
            {
                MediaFiles = new ObservableCollection<MediaFileUIModel>(),
                DocsFiles = new ObservableCollection<MediaFileUIModel>(),
                Date = DateTime.Now
            };
            // A new record starts with saving disabled until the description and privacy checks
            // pass.
            EnableSaveRecord = false;
        }

        private void SetLabelsText(string pageName)
        {
            // For example, with a maximum of 5 images the note is Resource.Maxmimum, followed by 5
            // as returned by DateHelper.ConvertNumberToArabic, followed by Resource.images.
            UploadNote = Resource.Maxmimum +
                          DateHelper.ConvertNumberToArabic(ApplicationProperties.MaximumNumberOfUploadedImages) +
                          Resource.images;

            UploadDocsNote = Resource.Maxmimum +
                          DateHelper.ConvertNumberToArabic(ApplicationProperties.MaximumNumberOfUploadedDocs) +
                          Resource.document;

            // Each known entity sets the same nine properties from its own resources; there is no
            // default case.
            switch (pageName)
            {
                case "Lab":
                    PageTitle = Resource.Lab;
                    Title = Resource.ManageInnerPage_Lab_Title;
                    ResultDescriptionTitle = Resource.ManageInnerPage_Lab_Result;
                    ResultDescriptionPlaceholder = Resource.ManageInnerPage_Lab_placeholder;
                    ProviderTitle = Resource.hospitalName;
                    ProviderPlaceholder = Resource.ManageInnerPage_Lab_Provider_placeholder;
                    ResultPhotoAndFilesText = Resource.ManageInnerPage_Lab_ResultPhotoAndFiles;
                    ResultDocsText = Resource.ManageInnerPage_Lab_ResultDocs;
                    DateLabelText = Resource.ManageInnerPage_Lab_Date;
                    break;

                case "Rad":
                    PageTitle = Resource.Rad;
                    Title = Resource.ManageInnerPage_Rad_Title;
                    ResultDescriptionTitle = Resource.ManageInnerPage_Rad_Result;
                    ResultDescriptionPlaceholder = Resource.ManageInnerPage_Rad_Result_placeholder;
                    ProviderTitle = Resource.ManageInnerPage_Rad_Provider;
                    ProviderPlaceholder = Resource.ManageInnerPage_Rad_Provider_placeholder;
                    ResultPhotoAndFilesText = Resource.ManageInnerPage_Rad_ResultPhotoAndFiles;
                    ResultDocsText = Resource.ManageInnerPage_Rad_ResultDocs;
                    DateLabelText = Resource.ManageInnerPage_Rad_Date;
                    break;

                case "Operation":
                    PageTitle = Resource.Operation;
                    Title = Resource.ManageInnerPage_Operation_Title;
                    ResultDescriptionTitle = Resource.ManageInnerPage_Operation_Result;
                    ResultDescriptionPlaceholder = Resource.ManageInnerPage_Operation_Result_Operation;
                    ProviderTitle = Resource.ManageInnerPage_Operation_Provider;
                    ProviderPlaceholder = Resource.ManageInnerPage_Operation_Provider_Operation;
                    ResultPhotoAndFilesText = Resource.ManageInnerPage_Operation_ResultPhotoAndFiles;
                    ResultDocsText = Resource.ManageInnerPage_Operation_ResultDocs;
                    DateLabelText = Resource.ManageInnerPage_Operation_Date;
                    break;

                case "Procedure":
                    PageTitle = Resource.Procedure;
                    Title = Resource.ManageInnerPage_Procedure_Title;
                    ResultDescriptionTitle = Resource.ManageInnerPage_Procedure_Result;
                    ResultDescriptionPlaceholder = Resource.ManageInnerPage_Procedure_Result_placeholder;
                    ProviderTitle = Resource.ManageInnerPage_Procedure_Provider;
                    ProviderPlaceholder = Resource.ManageInnerPage_Procedure_Provider_placeholder;
                    ResultPhotoAndFilesText = Resource.ManageInnerPage_Procedure_ResultPhotoAndFiles;
                    ResultDocsText = Resource.ManageInnerPage_Procedure_ResultDocs;
                    DateLabelText = Resource.ManageInnerPage_Procedure_Date;
                    break;
            }
        }

        private void ValidateTheForm()
        {
            // Saving is allowed only when the description passes its rules and the privacy box is
            // checked. The field is read rather than the property, because the property getter
            // calls this method.
            EnableSaveRecord = Description.Validate() && isPrivacyPolicyChecked;
        }

        #endregion Privates
    }
}
