/*
 * Form for adding or editing a diagnosis record. OnNavigatedTo picks add mode (a new record dated
 * now) or edit mode (the record passed as "DiagnoseRecord", with the toggles derived from it). The
 * problem name entry and the privacy checkbox together decide EnableSaveRecord through
 * ValidateTheForm. Saving resolves the end date from the toggles, rejects an end date before the
 * start date, maps the record to DiagnoseModel with the user id, and on success shows an overlay
 * and goes back with parameters that select the medical records tab.
 */
using Prism.Commands;
using PHR_MVVM.Models.InnerPage;
using PHR_MVVM.Validations;
using PHR_MVVM.Business.Validations;
using System;
using AutoMapper;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Models.DTOs.MedicalHistory;
using System.Threading.Tasks;
using Xamarin.Forms;
using Prism.Navigation;
using PHR_MVVM.Helpers;
using CustomActions.Common;
using CustomActions.Common.Translation.Resx;
using CustomActions.Common.Cache;
using System.Windows.Input;

namespace PHR_MVVM.ViewModels.MedicalHistory
{
    public class MedicalConditionViewModel : BaseViewModel
    {
        private readonly MedicalRecordContext MedicalRecordContext;
        /// <summary>
        /// Read from "selectedTab"; "DashBoard" makes the back-from-success flag false, and any
        /// other value, including none, makes it true.
        /// </summary>
        private string SelectedTab { get; set; }
        #region Commands
        public DelegateCommand<object> SaveRecordCommand { get; }
        public DelegateCommand<object> GoBackCommand { get; }
        public DelegateCommand<string> CheckValidationCommand { get; }
        public ICommand PrivacyPolicyCheckedCommand { get; set; }
        #endregion

        #region Variables
        private bool isPrivacyPolicyChecked;
        private DiagnoseUIModel diagnoseRecord;
        private bool enableSaveRecord;
        /// <summary>
        /// The English text is returned only when Language is "en"; every other language gets the
        /// Arabic text.
        /// </summary>
        public string UploadFilesAgreementText
        {
            get
            {
                if (ApplicationProperties.Language == "en")
                {
                    return ApplicationProperties.UploadMedicalFilesEn;
                }
                else
                {
                    return ApplicationProperties.UploadMedicalFilesAr;
                }
            }
        }
        /// <summary>
        /// Each read of the getter reruns ValidateTheForm. The toggle command reads the getter
        /// before storing the new value, so the validation it triggers sees the old value until the
        /// next read.
        /// </summary>
        public bool IsPrivacyPolicyChecked
        {
            get { ValidateTheForm(); return isPrivacyPolicyChecked; }
            set { SetProperty(ref isPrivacyPolicyChecked, value); }
        }
        public DiagnoseUIModel DiagnoseRecord
        {
            get { return diagnoseRecord; }
            set { SetProperty(ref diagnoseRecord, value); }
        }
        public bool EnableSaveRecord
        {
            get { return enableSaveRecord; }
            set { SetProperty(ref enableSaveRecord, value); }
        }
        private bool enableAddImages = true;

        public bool EnableAddImages
        {
            get { return enableAddImages; }
            set { SetProperty(ref enableAddImages, value); }
        }

        private DateTime minimumDate;

        public DateTime MinimumDate
        {
            get { return minimumDate; }
            set { SetProperty(ref minimumDate, value); }
        }
        private DateTime endDate;

        public DateTime EndDate
        {
            get { return endDate; }
            set { SetProperty(ref endDate, value); }
        }

        private DateTime maximumDate;

        public DateTime MaximumDate
        {
            get { return maximumDate; }
            set { SetProperty(ref maximumDate, value); }
        }
        private bool activeToggled;

        public bool ActiveToggled
        {
            get { return activeToggled; }
            set { SetProperty(ref activeToggled, value); }
        }
        private ValidatableObject<string> problemName;

        public ValidatableObject<string> ProblemName
        {
            get { return problemName; }
            set { SetProperty(ref problemName, value); }
        }
        private bool chronicToggled;

        /// <summary>
        /// Only when the value changes, this writes "Chronic" or null into
        /// DiagnoseRecord.OccurenceName, which is how chronic status reaches the saved model.
        /// </summary>
        public bool ChronicToggled
        {
            get { return chronicToggled; }
            set { SetProperty(ref chronicToggled, value, () =>
            {
                DiagnoseRecord.OccurenceName = ChronicToggled ? "Chronic" : null;
            }); }
        }
        private bool _PopupShow;
        public bool PopupShow
        {
            get { return _PopupShow; }
            set { SetProperty(ref _PopupShow, value); }
        }
        public bool GetWellSoonIsShown { get; set; }
        #endregion

        public MedicalConditionViewModel(MedicalRecordContext medicalRecordContext, IMapper mapper, INavigationService navigationService) : base(mapper, navigationService)
        {
            MedicalRecordContext = medicalRecordContext;
            SaveRecordCommand = new BaseCommandHandler<object>(SaveRecordCommandExecute).ObservesCanExecute(() => IsNotNavigating);
            GoBackCommand = new BaseCommandHandler<object>(GoBackCommandExecute);
            PrivacyPolicyCheckedCommand = new DelegateCommand(() => { PrivacyPolicyCheckedCommandExec(); });
            // CheckProblemNameValidation copies the entered name into DiagnoseRecord and
            // recomputes EnableSaveRecord; the empty-value rule is added later, in OnNavigatedTo.
            ProblemName = new ValidatableObject<string>(CheckProblemNameValidation);
            DiagnoseRecord = new DiagnoseUIModel();
            PageTitle = Resource.Diagnose;
            // Date picker range: from 100 years ago up to the moment the view model is built.
            MaximumDate = DateTime.Now;
            MinimumDate = DateTime.Now.AddYears(-100);

        }

        private void PrivacyPolicyCheckedCommandExec()
        {
            IsPrivacyPolicyChecked = !IsPrivacyPolicyChecked;
        }

        private void CheckProblemNameValidation()
        {
            DiagnoseRecord.ProblemName = ProblemName.Value;
            ValidateTheForm();
        }

        private async Task GoBackCommandExecute(object obj)
        {
            await base.GoBackAsync(false, true);
        }

        /// <summary>
        /// Returns early when offline or busy. SetEndDate resets IsBusy itself when it rejects the
        /// dates. If the save throws, the exception is logged, response stays null, and the user
        /// remains on the form.
        /// </summary>
        private async Task SaveRecordCommandExecute(object obj)
        {
            if (!CheckNetworkConnection())
                return;
            if (IsBusy)
                return;
            IsBusy = true;
            EventsHelper.TrackEvent("Diagnose_Save_Clicked");
            var IsEndDateDifferentThanNow = await SetEndDate(ActiveToggled);
            if (!IsEndDateDifferentThanNow)
                return;
            DiagnoseModel recordModelToSend = Mapper.Map<DiagnoseModel>(DiagnoseRecord);
            // Falls back to UserID when no ActiveUserID is set.
            recordModelToSend.UserId = ApplicationProperties.ActiveUserID ?? ApplicationProperties.UserID;
            Business.Models.InnerPage.SaveRecordReturnModel response = null;
            try
            {
                response = await MedicalRecordContext.SaveDiagnoseRecord(recordModelToSend);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
            if (response == null)
            {
                IsBusy = false;
                return;
            }
            IsBusy = false;
            await ShowAnimationOverLay("");
            var navigationParameters = new NavigationParameters();
            // Returns to the medical records tab and tells the previous page whether the save
            // started outside the dashboard.
            navigationParameters.Add(ApplicationProperties.SelectedTabKey, ApplicationProperties.MedicalRecordsTabIndex);
            navigationParameters.Add(ApplicationProperties.BackFromSuccessAddingMedicalRecordKey ,SelectedTab == "DashBoard" ? false : true);
            OpenSingletonUpdate();
            await base.GoBackAsync(false, true, navigationParameters);
        }

        /// <summary>
        /// The end date is null when chronic or active and the picker's EndDate otherwise. A null
        /// end date compares false against the start date, so it always passes. Example: neither
        /// toggle on, start on the 10th and end on the 5th, so the alert shows and false is
        /// returned.
        /// </summary>
        private async Task<bool> SetEndDate(bool activeToggled)
        {
            DiagnoseRecord.EndDate = ChronicToggled ? null : activeToggled ? null : (DateTime?)EndDate;
            if (DiagnoseRecord.EndDate < DiagnoseRecord.StartDate)
            {
                IsBusy = false;
                await Application.Current.MainPage.DisplayAlert(Resource.Error, Resource.EndDateCannotBeLessThanStartDate, Resource.Ok);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Edit mode only: a null OccurenceName means not chronic, with Active on only when EndDate
        /// is null. Any other OccurenceName turns Chronic on, which rewrites it as "Chronic" and
        /// leaves ActiveToggled unchanged.
        /// </summary>
        private void HandleChronicAndActiveToggled()
        {
            if (DiagnoseRecord.OccurenceName == null)
            {
                ChronicToggled = false;
                ActiveToggled = DiagnoseRecord.EndDate != null ? false : true;
            }
            else
            {
                ChronicToggled = true;
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // A null result means add mode below, and a record means edit mode.
            DiagnoseRecord = parameters.GetValue<DiagnoseUIModel>("DiagnoseRecord");
            if (parameters != null)
            {
                if (parameters.ContainsKey("selectedTab"))
                {
                    SelectedTab = parameters.GetValue<string>("selectedTab");
                }
            }
            if (DiagnoseRecord == null)
                HandleAddMode();
            else
                HandleEditMode();
            // Makes an empty problem name fail validation, which keeps save disabled.
            ProblemName.Validations.Add(new IsEmptyValidationRule());
            // The picker starts at the record's end date, or at now when the record has none.
            EndDate = DiagnoseRecord.EndDate == null ? DateTime.Now : DiagnoseRecord.EndDate.Value;
        }

        private void HandleEditMode()
        {
            IsBusy = true;
            // Seeds the validated entry with the stored name, so an existing record can pass the
            // empty-name rule.
            problemName.Value = DiagnoseRecord.ProblemName;
            HandleChronicAndActiveToggled();
            IsBusy = false;
        }

        /// <summary>
        /// Start and end dates are both now and save is disabled. activeToggled is written through
        /// its field, so no change notification is raised.
        /// </summary>
        private void HandleAddMode()
        {
            DiagnoseRecord = new DiagnoseUIModel();
            EnableSaveRecord = false;
            DiagnoseRecord.StartDate = DateTime.Now;
            DiagnoseRecord.EndDate = DateTime.Now;
            activeToggled = false;
        }

        private void ValidateTheForm()
        {
            // Reads the backing field, because reading IsPrivacyPolicyChecked would call this
            // method again without end.
            EnableSaveRecord = ProblemName.Validate() && isPrivacyPolicyChecked;
        }
    }
}
