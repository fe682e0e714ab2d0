/*
 * Drives the form that adds a new medication record or edits an existing one. OnNavigatedTo picks
 * the mode from whether a "MedicationRecord" parameter arrives: edit mode loads that record into
 * the bound fields and hands its file collections to the media helper, and add mode builds a fresh
 * record. Editing the name or toggling the agreement recomputes EnableSaveRecord. Saving turns the
 * localized State label back into the stored English value and gathers files from the media
 * helper. It then maps to MedicationModel, checks the dates, persists through MedicalRecordContext
 * and navigates back with parameters for the medical records tab.
 */
using AutoMapper;
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.DTOs.MedicalHistory;
using PHR_MVVM.Business.Validations;
using PHR_MVVM.Helpers;
using PHR_MVVM.Interfaces;
using PHR_MVVM.Models;
using PHR_MVVM.Models.InnerPage;
using PHR_MVVM.Validations;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace PHR_MVVM.ViewModels.MedicalHistory
{
    public class AddMedicationViewModel : BaseViewModel
    {
        #region Properties

        /// <summary>
        /// Persists the mapped model when the user saves.
        /// </summary>
        private readonly MedicalRecordContext MedicalRecordContext;

        public DelegateCommand<object> SaveMedicationCommand { get; set; }
        public DelegateCommand<object> DeleteImageCommand { get; set; }
        public DelegateCommand<object> DeleteDocCommand { get; set; }
        public DelegateCommand<object> AddMediaFilesCommand { get; set; }
        public DelegateCommand AddDocFilesCommand { get; set; }
        public DelegateCommand<object> GoBackCommand { get; set; }
        public DelegateCommand CheckValidationCommand { get; set; }
        /// <summary>
        /// The getter ignores the backing field and picks one of two ApplicationProperties texts
        /// depending on whether Language is "en", so a value given to the setter only raises change
        /// notification.
        /// </summary>
        public string UploadFilesAgreementText { get { return ApplicationProperties.Language == "en" ? ApplicationProperties.UploadMedicalFilesEn : ApplicationProperties.UploadMedicalFilesAr; } set { SetProperty(ref uploadFilesAgreementText, value); } }
        private string uploadFilesAgreementText;
        /// <summary>
        /// Each read re-runs ValidateTheForm, so any binding that reads this property also
        /// refreshes EnableSaveRecord.
        /// </summary>
        public bool IsPrivacyPolicyChecked { get { ValidateTheForm(); return isPrivacyPolicyChecked; } set { SetProperty(ref isPrivacyPolicyChecked, value); } }
        public string UploadNote { get { return uploadNote; } set { SetProperty(ref uploadNote, value); } }
        public string UploadDocsNote { get { return uploadDocsNote; } set { SetProperty(ref uploadDocsNote, value); } }

        public MedicationUIModel MedicationRecord { get { return medicationRecord; } set { SetProperty(ref medicationRecord, value, () => { }); } }
        public DateTime MinimumDate { get => minimumDate; set { SetProperty(ref minimumDate, value); } }
        public DateTime MaximumDate { get => maximumDate; set { SetProperty(ref maximumDate, value); } }

        /// <summary>
        /// Taken from the "selectedTab" navigation parameter and compared with "DashBoard" when
        /// building the return parameters after a save.
        /// </summary>
        private string SelectedTab { get; set; }

        private bool isPrivacyPolicyChecked;
        private string uploadNote;
        private string uploadDocsNote;
        private MedicationUIModel medicationRecord;
        private DateTime minimumDate;
        private DateTime maximumDate;
        /// <summary>
        /// Holds the localized label (Resource.Taking, Finished or Discontinued), while
        /// MedicationRecord.State holds the English value; GetMedicationState and HandleEditMode
        /// translate between the two.
        /// </summary>
        private string state;
        private ValidatableObject<string> medicationName;
        /// <summary>
        /// Bound end date, copied into the record only for the Finished and Discontinued states.
        /// </summary>
        private DateTime endDate;
        /// <summary>
        /// True only when the name passes its validation rules and the agreement is checked.
        /// </summary>
        private bool enableSaveRecord;

        public string State
        {
            get { return state; }
            set { SetProperty(ref state, value); }
        }
        public ValidatableObject<string> MedicationName
        {
            get { return medicationName; }
            set { SetProperty(ref medicationName, value); }
        }
        public DateTime EndDate
        {
            get { return endDate; }
            set { SetProperty(ref endDate, value); }
        }
        public bool EnableSaveRecord
        {
            get { return enableSaveRecord; }
            set { SetProperty(ref enableSaveRecord, value); }
        }

        public ICommand PrivacyPolicyCheckedCommand { get; set; }

        /// <summary>
        /// Owns the image and document collections that are read back into the record on save.
        /// </summary>
        public IMediaHelper _MediaHelper { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// The record and date range set here are placeholders; OnNavigatedTo replaces the record
        /// in either mode. The date range runs from 100 years ago up to now.
        /// </summary>
        public AddMedicationViewModel(MedicalRecordContext medicalRecordContext, IMediaHelper mediaHelper, IMapper mapper, INavigationService navigationService) : base(mapper, navigationService)
        {
            PageTitle = Resource.Medication;
            MedicalRecordContext = medicalRecordContext;
            _MediaHelper = mediaHelper;
            // Must run after _MediaHelper is assigned, because the commands bind its instance
            // methods and building a delegate from a null instance throws.
            initCommands();
            MedicationRecord = new MedicationUIModel { MediaFiles = new ObservableCollection<MediaFileUIModel>() };
            MedicationName = new ValidatableObject<string>(CheckMedicationNameValidation);
            MaximumDate = DateTime.Now;
            MinimumDate = DateTime.Now.AddYears(-100);
        }

        private void initCommands()
        {
            // Every command except the agreement toggle is disabled while IsNotNavigating is
            // false.
            GoBackCommand = new BaseCommandHandler<object>(GoBackCommandExecute).ObservesCanExecute(() => IsNotNavigating);
            // The can-execute predicate always returns true, so only the navigation state gates
            // this command.
            SaveMedicationCommand = new BaseCommandHandler<object>(SaveMedicationCommandExecute, CheckValidationsBeforeSave, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            DeleteImageCommand = new BaseCommandHandler<object>(_MediaHelper.DeleteImageCommandExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            DeleteDocCommand = new BaseCommandHandler<object>(_MediaHelper.DeleteDoc, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            AddMediaFilesCommand = new BaseCommandHandler<object>(_MediaHelper.AddMediaFilesCommandExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            AddDocFilesCommand = new BaseCommandHandler(_MediaHelper.AddDocFiles, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            PrivacyPolicyCheckedCommand = new DelegateCommand(() => { PrivacyPolicyCheckedCommandExec(); });
        }

        private void PrivacyPolicyCheckedCommandExec()
        {
            IsPrivacyPolicyChecked = !IsPrivacyPolicyChecked;
        }

        /// <summary>
        /// Passed as the MedicationName callback. It copies the typed name into the record so that
        /// the mapping on save sees it, then recomputes whether saving is allowed.
        /// </summary>
        private void CheckMedicationNameValidation()
        {
            MedicationRecord.MedicationName = MedicationName.Value;
            ValidateTheForm();
        }

        #endregion

        #region Commands
        private async Task GoBackCommandExecute(object obj)
        {
            await GoBackAsync(false, true, null);
        }

        private bool CheckValidationsBeforeSave()
        {
            return true;
        }

        /// <summary>
        /// The network check and the IsBusy flag stop a save offline and a second save while one is
        /// running.
        /// </summary>
        private async Task SaveMedicationCommandExecute(object obj)
        {
            if (!CheckNetworkConnection())
                return;

            if (IsBusy)
                return;

            IsBusy = true;
            EventsHelper.TrackEvent("MedicationDetails_Save_Clicked", null);
            // Sets the record's English State and end date from the selected label before the
            // record is mapped.
            GetMedicationState(State);
            MedicationRecord.MediaFiles = _MediaHelper.GetMediaFileCollection();
            MedicationRecord.DocsFiles = _MediaHelper.GetDocsFilesollection();
            var saveMedicationModel = Mapper.Map<MedicationModel>(MedicationRecord);
            // Uses the active user when one is set, otherwise the logged-in user.
            saveMedicationModel.UserId = ApplicationProperties.ActiveUserID ?? ApplicationProperties.UserID;
            // For example, an end day earlier than the start day shows the alert and stops. IsBusy
            // is cleared first so the user can correct the dates and save again.
            if (saveMedicationModel.EndDate < saveMedicationModel.StartDate)
            {
                IsBusy = false;
                await Application.Current.MainPage.DisplayAlert(Resource.Error, Resource.EndDateCannotBeLessThanStartDate, Resource.Ok);
                return;
            }
            var result = await MedicalRecordContext.SaveMedicationRecord(saveMedicationModel);
            // A null result ends the save with the user still on the page, and only the busy flag
            // is reset.
            if (result == null)
            {
                IsBusy = false;
                return;
            }
            IsBusy = false;
            await ShowAnimationOverLay("");
            ShowAnimationOverlay = false;

            NavigationParameters navigationParameters = new NavigationParameters();
            navigationParameters.Add(ApplicationProperties.SelectedTabKey, ApplicationProperties.MedicalRecordsTabIndex);
            // The flag is true unless the page was opened from "DashBoard".
            // AddNewRecordPageViewModel checks for this key to close itself when navigation comes
            // back.
            navigationParameters.Add(ApplicationProperties.BackFromSuccessAddingMedicalRecordKey, (SelectedTab == "DashBoard" ? false : true));
            OpenSingletonUpdate();
            await GoBackAsync(false, true, navigationParameters);
        }

        /// <summary>
        /// Labels that match none of the three states leave the record unchanged. Taking clears the
        /// record's end date and resets the bound EndDate to now, while Finished and Discontinued
        /// copy the bound EndDate into the record.
        /// </summary>
        private void GetMedicationState(string medState)
        {
            if (medState == Resource.Taking)
            {
                MedicationRecord.State = "Taking";
                State = Resource.Taking;
                MedicationRecord.EndDate = null;
                EndDate = DateTime.Now;
            }
            if (medState == Resource.Finished)
            {
                MedicationRecord.State = "Finished";
                State = Resource.Finished;
                MedicationRecord.EndDate = EndDate;
            }
            if (medState == Resource.Discontinued)
            {
                MedicationRecord.State = "Discontinued";
                State = Resource.Discontinued;
                MedicationRecord.EndDate = EndDate;
            }
        }

        /// <summary>
        /// Null file collections are replaced with empty ones so the media helper always receives
        /// two collections. A record with no end date shows the current time.
        /// </summary>
        private void HandleEditMode()
        {
            IsBusy = true;
            MedicationName.Value = MedicationRecord.MedicationName;
            if (MedicationRecord.MediaFiles == null)
            {
                MedicationRecord.MediaFiles = new ObservableCollection<MediaFileUIModel>();
            }
            if (MedicationRecord.DocsFiles == null)
            {
                MedicationRecord.DocsFiles = new ObservableCollection<MediaFileUIModel>();
            }
            _MediaHelper.SetCollections(MedicationRecord.MediaFiles, MedicationRecord.DocsFiles);

            EndDate = !MedicationRecord.EndDate.HasValue ? DateTime.Now : MedicationRecord.EndDate.Value;
            // The stored English state value is mapped to the matching localized label.
            if (MedicationRecord.State == "Taking")
            {
                State = Resource.Taking;
            }
            if (MedicationRecord.State == "Finished")
            {
                State = Resource.Finished;
            }
            if (MedicationRecord.State == "Discontinued")
            {
                State = Resource.Discontinued;
            }
            IsBusy = false;
        }

        /// <summary>
        /// A new record starts as Taking, with start and end set to now, empty file lists and
        /// saving disabled until the name and agreement are valid.
        /// </summary>
        private void HandleAddMode()
        {
            MedicationRecord = new MedicationUIModel();
            MedicationRecord.MediaFiles = new ObservableCollection<MediaFileUIModel>();
            MedicationRecord.DocsFiles = new ObservableCollection<MediaFileUIModel>();
            EnableSaveRecord = false;
            State = Resource.Taking;
            EndDate = DateTime.Now;
            MedicationRecord.StartDate = DateTime.Now;
            MedicationRecord.EndDate = DateTime.Now;
        }

        private void ValidateTheForm()
        {
            // Reads the field rather than the property, because the property getter calls this
            // method and would recurse.
            EnableSaveRecord = MedicationName.Validate() && isPrivacyPolicyChecked;
        }
        #endregion

        #region Overrides
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters != null)
            {
                if (parameters.ContainsKey("selectedTab"))
                    SelectedTab = parameters.GetValue<string>("selectedTab");
            }
            // A missing record means add mode, and a record present means edit mode.
            MedicationRecord = parameters.GetValue<MedicationUIModel>("MedicationRecord");
            UploadNote = Resource.Maxmimum + DateHelper.ConvertNumberToArabic(ApplicationProperties.MaximumNumberOfUploadedImages) + Resource.images;
            UploadDocsNote = Resource.Maxmimum + DateHelper.ConvertNumberToArabic(ApplicationProperties.MaximumNumberOfUploadedDocs) + Resource.document;
            if (MedicationRecord == null)
            {
                HandleAddMode();
            }
            else
            {
                HandleEditMode();
            }
            // The empty-name rule is added only after the mode is set up, so filling
            // MedicationName in edit mode happens before this rule exists.
            MedicationName.Validations.Add(new IsEmptyValidationRule());

        }

        #endregion
    }
}
