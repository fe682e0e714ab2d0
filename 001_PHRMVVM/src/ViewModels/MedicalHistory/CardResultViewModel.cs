/*
 * Shows one medical record card (lab, radiology, operation, procedure, medication or diagnosis)
 * and lets the user edit it, delete it, or open its PDF and attachments. OnNavigatedTo reads the
 * card type and record id from the navigation parameters and fills the per-type label texts.
 * GetRecord then fetches the record through MedicalRecordContext, and MapToUIModel turns it into
 * the bound TimelineCategoryUIModel. The fetched TimelineCategoryReturnModel is kept in a field
 * that the edit and delete commands read later, so those commands only do their work once that
 * load has finished. Downloads go through OpenAndSaveFile, which streams a file URL into memory
 * and hands it to a platform PDF viewer; IsBusy doubles as the busy indicator and as a re-entrancy
 * guard for download and delete.
 */
#region "Usings"

using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models;
using PHR_MVVM.Business.Models.DTOs.MedicalHistory;
using PHR_MVVM.Business.Models.InnerPage.Tables;
using PHR_MVVM.Models;
using PHR_MVVM.Models.InnerPage;
using PHR_MVVM.Singletons;
using AutoMapper;
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Config;
using CustomActions.Common.Translation.Resx;
using Newtonsoft.Json;
using Plugin.XamarinFormsSaveOpenPDFPackage;
using PHR_MVVM.CustomComponents.Popups;
using PHR_MVVM.Helpers;
using PHR_MVVM.Interfaces;
using Prism.Commands;
using Prism.Navigation;
using NavigationMode = Prism.Navigation.NavigationMode;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using PHR_MVVM.Abstractions;

#endregion

namespace PHR_MVVM.ViewModels.MedicalHistory
{
    /// <summary>
    /// View model behind the record detail page; it relies on BaseViewModel members such as IsBusy,
    /// CheckNetworkConnection, GoBackAsync, NavigateToAsync and LogUnhandledException.
    /// </summary>
    public class CardResultViewModel : BaseViewModel
    {
        #region "Fields & Properties"

        /// <summary>
        /// Every server call here goes through this context: getRecord to load the card,
        /// DeleteRecord to remove it, GetRecordPdf to obtain the download URL.
        /// </summary>
        private readonly MedicalRecordContext MedicalRecordContext;
        /// <summary>
        /// Set only from the "FromVisitDetailsRecords" navigation parameter and false otherwise;
        /// when true, OnNavigatedTo logs a per-card-type analytics event.
        /// </summary>
        public bool FromVisitDetailsRecords = false;
        /// <summary>
        /// Holds the "selectedTab" navigation parameter; after a successful delete it decides the
        /// back-navigation flag, where any value other than "DashBoard", null included, yields
        /// true.
        /// </summary>
        private string SelectedTab { get; set; }


        /// <summary>
        /// The label texts below are set in OnNavigatedTo, which fills only the ones the current
        /// card type shows; the rest stay null.
        /// </summary>
        private string nameTitle;
        public string NameTitle
        {
            get { return nameTitle; }
            set { SetProperty(ref nameTitle, value); }
        }

        private string doctorNameTitle;
        public string DoctorNameTitle
        {
            get { return doctorNameTitle; }
            set { SetProperty(ref doctorNameTitle, value); }
        }

        private string startDateTitle;
        public string StartDateTitle
        {
            get { return startDateTitle; }
            set { SetProperty(ref startDateTitle, value); }
        }

        private string endDateTitle;
        public string EndDateTitle
        {
            get { return endDateTitle; }
            set { SetProperty(ref endDateTitle, value); }
        }

        private string detailsTitle;
        public string DetailsTitle
        {
            get { return detailsTitle; }
            set { SetProperty(ref detailsTitle, value); }
        }

        private string urgencyTitle;
        public string UrgencyTitle
        {
            get { return urgencyTitle; }
            set { SetProperty(ref urgencyTitle, value); }
        }

        private string stillTitle;
        public string StillTitle
        {
            get { return stillTitle; }
            set { SetProperty(ref stillTitle, value); }
        }

        private string notesTitle;
        public string NotesTitle
        {
            get { return notesTitle; }
            set { SetProperty(ref notesTitle, value); }
        }

        private string stateTitle;
        public string StateTitle
        {
            get { return stateTitle; }
            set { SetProperty(ref stateTitle, value); }
        }
        private string hospitalTitle;
        public string HospitalTitle
        {
            get { return hospitalTitle; }
            set { SetProperty(ref hospitalTitle, value); }
        }

        private string occurenceTitle;
        public string OccurenceTitle
        {
            get { return occurenceTitle; }
            set { SetProperty(ref occurenceTitle, value); }
        }


        /// <summary>
        /// Heading for the second section, set in MapToUIModel: the radiology report text for "Rad"
        /// and the lab text for "Lab"; other card types leave it unchanged.
        /// </summary>
        private string secoundSectionTitle;
        public string SecoundSectionTitle
        {
            get { return secoundSectionTitle; }
            set { SetProperty(ref secoundSectionTitle, value); }
        }

        private string chronicTitle;
        public string ChronicTitle
        {
            get { return chronicTitle; }
            set { SetProperty(ref chronicTitle, value); }
        }


        private string surgeonAssistantTitle;
        public string SurgeonAssistantTitle
        {
            get { return surgeonAssistantTitle; }
            set { SetProperty(ref surgeonAssistantTitle, value); }
        }

        private string anesthesiaTypeTitle;
        public string AnesthesiaTypeTitle
        {
            get { return anesthesiaTypeTitle; }
            set { SetProperty(ref anesthesiaTypeTitle, value); }
        }

        /// <summary>
        /// cardType and id come from the "CardType" and "ID" navigation parameters; id is also the
        /// record that the PDF download asks the server for.
        /// </summary>
        private string cardType;
        private long id;
        /// <summary>
        /// Read from the "VisitId" parameter and sent back in the parameters after a delete, so the
        /// page returned to receives the same visit id.
        /// </summary>
        public int VisitId { get; set; }

        /// <summary>
        /// Raw record from the last GetRecord call; it is null until that call completes, and edit
        /// and delete skip their work while it is null. MapToUIModel has already prefixed its
        /// attachment paths with the server base paths.
        /// </summary>
        private TimelineCategoryReturnModel timelineCategoryReturnModel { get; set; }
        public TimelineCategoryUIModel timelineCategoryUIModel;
        /// <summary>
        /// Bound view of the record, replaced on each MapToUIModel run; EditCardCommandExecute
        /// reads its localized MedicationState for medication edits, so editing depends on the
        /// mapping having run.
        /// </summary>
        public TimelineCategoryUIModel TimelineCategoryUIModel
        {
            get { return timelineCategoryUIModel; }
            set { SetProperty(ref timelineCategoryUIModel, value); }
        }
        /// <summary>
        /// Checked in DeleteCardCommandExt before pushing the confirmation popup; both popup
        /// buttons reset it to false.
        /// </summary>
        private bool _deletePopupShow;
        public bool DeletePopupShow
        {
            get { return _deletePopupShow; }
            set { SetProperty(ref _deletePopupShow, value); }
        }

        #endregion

        #region "Commands"

        /// <summary>
        /// All four commands observe IsNotNavigating, so none can execute while a navigation is in
        /// progress; edit and delete pass their exceptions to LogUnhandledException.
        /// </summary>
        public DelegateCommand<object> EditCardCommand { get; }

        public DelegateCommand<object> DeleteCardCommand { get; }

        public DelegateCommand<object> ImageTappedCommand { get; }

        public DelegateCommand DownloadTappedCommand { get; }

        /// <summary>
        /// Downloads the whole card as a PDF: it asks the server for a file URL for the record id,
        /// then opens that URL through OpenAndSaveFile. Any exception clears IsBusy and is logged
        /// rather than propagated to the command.
        /// </summary>
        public async Task DownloadcardPdffromServer()
        {
            try
            {
                if (!CheckNetworkConnection())
                    return;
                // Busy guard: a second tap while a download or another busy operation is running
                // returns without doing anything.
                if (IsBusy) return;
                IsBusy = true;
                // The active user's id is used when set, falling back to UserID when ActiveUserID
                // is null.
                var path = await MedicalRecordContext.GetRecordPdf(id, ApplicationProperties.ActiveUserID ?? ApplicationProperties.UserID);
                await OpenAndSaveFile(path);
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        #endregion

        #region "Constructor"

        public CardResultViewModel(MedicalRecordContext medicalRecordContext, IMapper mapper, INavigationService navigationService) : base(mapper, navigationService)
        {
            #region "Contexts"

            MedicalRecordContext = medicalRecordContext;

            #endregion

            #region "Initialize Commands"

            // Each command wraps its handler in BaseCommandHandler; the download command takes the
            // parameterless form because it needs no argument from the view.
            EditCardCommand = new BaseCommandHandler<object>(action: EditCardCommandExecute, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            DeleteCardCommand = new BaseCommandHandler<object>(action: DeleteCardCommandExt, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            ImageTappedCommand = new BaseCommandHandler<object>(action: ImageTappedCommandExt).ObservesCanExecute(() => IsNotNavigating);
            DownloadTappedCommand = new BaseCommandHandler(action: DownloadcardPdffromServer).ObservesCanExecute(() => IsNotNavigating);

            #endregion
        }

        #endregion

        #region "operations"

        /// <summary>
        /// Fetches the file at path over HTTP into a MemoryStream and shows it in-app under the
        /// name GetBindableName derives from the URL. The MIME type is always passed as
        /// "application/pdf", whatever the file is. HTTP or viewer errors clear IsBusy and are
        /// logged instead of reaching the caller.
        /// </summary>
        private async Task OpenAndSaveFile(string path)
        {
            try
            {
                if (!CheckNetworkConnection())
                    return;
                // On Android, storage write permission is requested before the file is saved to
                // the device.
                if (Device.RuntimePlatform == "Android")
                    await RequestPermission<Permissions.StorageWrite>();
                HttpClient httpClient = new HttpClient();
                IsBusy = true;
                var urlContents = await httpClient.GetStreamAsync(path);
                // The whole response is buffered in memory before saving, and the stream is
                // disposed when this block exits.
                using (var memoryStream = new MemoryStream())
                {
                    await urlContents.CopyToAsync(memoryStream);
                    IsBusy = false;
                    string filename = GetBindableName(path);
                    // iOS uses the cross-platform plugin; every other platform resolves the app's
                    // own IXamarinFormsSaveOpenPDFPackage implementation through
                    // DependencyService.
                    if (Device.RuntimePlatform == "iOS")
                        await CrossXamarinFormsSaveOpenPDFPackage.Current.SaveAndView(filename, "application/pdf", memoryStream, Plugin.XamarinFormsSaveOpenPDFPackage.PDFOpenContext.InApp);
                    else
                        DependencyService.Get<PHR_MVVM.Interfaces.IXamarinFormsSaveOpenPDFPackage>().SaveAndView(filename, "application/pdf", memoryStream, PHR_MVVM.Interfaces.PDFOpenContext.InApp);
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }

        }



        /// <summary>
        /// Takes the last segment of a path or URL for display: if the text contains '^' it splits
        /// on '^', otherwise on '/'. For example "docs/a^report.pdf" gives "report.pdf" and
        /// "files/user/scan.pdf" gives "scan.pdf"; a string with neither character comes back
        /// whole.
        /// </summary>
        private string GetBindableName(string oName)
        {
            if (oName.Contains('^'))
            {
                return oName?.Split('^')?.ToList().LastOrDefault();
            }
            else
            {
                return oName?.Split('/')?.ToList().LastOrDefault();
            }
        }

        /// <summary>
        /// Opens a tapped attachment; a parameter that is not an AttachmentDTOModel, or whose Path
        /// is empty, is ignored. The Path already carries the server prefix that MapToUIModel
        /// added.
        /// </summary>
        private async Task ImageTappedCommandExt(object obj)
        {
            if (obj != null && obj is AttachmentDTOModel && !string.IsNullOrEmpty((obj as AttachmentDTOModel).Path))
            {
                AttachmentDTOModel mediaFileUIModel = obj as AttachmentDTOModel;
                await OpenAndSaveFile(mediaFileUIModel.Path);
            }
        }
        /// <summary>
        /// Asks for confirmation and then deletes the loaded record. PushAsync returns once the
        /// popup is shown, so the IsBusy = false at the end runs while the popup is still open, and
        /// the delete button sets IsBusy again when it runs.
        /// </summary>
        private async Task DeleteCardCommandExt(object obj)
        {
            if (!CheckNetworkConnection())
                return;

            // Busy guard, so a second tap cannot open another popup while an operation is running.
            if (IsBusy) return;

            IsBusy = true;
            if (timelineCategoryReturnModel != null)
            {
                if (DeletePopupShow)
                    return;

                // The analytics event is logged only for diagnosis records.
                if (timelineCategoryReturnModel.EntityName == "Diagnose")
                {
                    EventsHelper.TrackEvent("ChronicDetails_Delete_Clicked");
                }

                DeletePopupShow = false;
                // The popup is pushed without animation; its buttons carry the follow-up work.
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new PopupDialog()
                {
                    PopupDialogTitle = Resource.ConfirmationMsgTitle,
                    MsgBody = Resource.confirmationMsg,
                    ActionButtonText = Resource.Delete,
                    CancelButtonText = Resource.No,
                    CancelButtonCommand = new DelegateCommand(
                            async () =>
                            {
                                DeletePopupShow = false;
                                // Cancel closes only this popup and leaves the record untouched.
                                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                            }),
                    ActionButtonCommand = new DelegateCommand(async () =>
                    {
                        if (timelineCategoryReturnModel.EntityName == "Diagnose")
                        {
                            EventsHelper.TrackEvent("Chronic_DeletePopUp_Delete_Clicked");
                        }
                        DeletePopupShow = false;
                        // PopAllAsync closes every popup on the stack before the server call
                        // starts.
                        await PopupNavigation.Instance.PopAllAsync(true);
                        IsBusy = true;

                        bool result = false;

                        // A throwing DeleteRecord is logged and treated like a false result, so
                        // the page stays open and IsBusy is cleared in the else branch.
                        try
                        {
                            result = await MedicalRecordContext.DeleteRecord(timelineCategoryReturnModel);
                        }
                        catch (Exception exc)
                        {
                            LogUnhandledException(exc);
                        }
                        if (result)
                        {
                            ShowAnimationOverlay = true;
                            ShowAnimationOverlay = false;
                            IsBusy = false;
                            NavigationParameters self = new NavigationParameters();
                            // Parameters for the page returned to: select the medical records tab,
                            // and set the flag to true unless SelectedTab is "DashBoard", since
                            // (SelectedTab == "DashBoard" ? 0 : 1) == 1 is false only in that
                            // case.
                            self.Add(ApplicationProperties.SelectedTabKey, ApplicationProperties.MedicalRecordsTabIndex);
                            self.Add(ApplicationProperties.BackFromSuccessAddingMedicalRecordKey, (SelectedTab == "DashBoard" ? 0 : 1) == 1);
                            // Marks both the medical-records and the visits singletons as needing
                            // an update before navigating back.
                            SingletonMedicalRecords.CurrentInstance.SetRecordsNeedUpdateValue(true); //update
                            SingletonVisits.CurrentInstance.SetRecordsNeedUpdateValue(true);
                            // Category is always sent as "Diagnose", whatever type the deleted
                            // record had.
                            self.Add("Category", "Diagnose");
                            self.Add("VisitId", VisitId);
                            // Modal back navigation carries these parameters to the previous page.
                            await GoBackAsync(useModalNavigation: true, keyValuePairs: self);
                        }
                        else
                            IsBusy = false;

                    }),
                }, false);
            }
            IsBusy = false;
        }
        /// <summary>
        /// Builds an edit model from the loaded record and opens the matching edit page. Lab,
        /// radiology, operation and procedure go to "innerpage" with an InnerPageModel, medication
        /// to the modal "AddMedication" page, and diagnosis to "MedicalCondition". Any other entity
        /// name, such as "DiagnoseICD", navigates nowhere.
        /// </summary>
        private async Task EditCardCommandExecute(object obj)
        {
            if (!CheckNetworkConnection())
                return;
            IsBusy = true;
            if (timelineCategoryReturnModel != null)
            {
                InnerPageModel innerPageModel = new InnerPageModel();
                MedicationUIModel medicationUIModel = new MedicationUIModel();
                DiagnoseUIModel diagnoseUIModel = new DiagnoseUIModel();
                string[] resultDate = null;
                string[] startDate = null;
                string[] endDate = null;
                // Enum.Parse throws ArgumentException when EntityName is not a CategoriesEnum
                // member, which stops the method before any branch runs.
                CategoriesEnum category = (CategoriesEnum)Enum.Parse(typeof(CategoriesEnum), timelineCategoryReturnModel.EntityName);
                // Direct cast, so it throws InvalidCastException if Data is not a
                // MedicalRecordReturnModel.
                MedicalRecordReturnModel recordInfo = (MedicalRecordReturnModel)timelineCategoryReturnModel.Data;
                List<AttachmentDTOModel> attachments = recordInfo.attachments;
                if (timelineCategoryReturnModel.EntityName == "Lab" || timelineCategoryReturnModel.EntityName == "Rad" || timelineCategoryReturnModel.EntityName == "Operation" || timelineCategoryReturnModel.EntityName == "Procedure")
                {
                    if (timelineCategoryReturnModel.EntityName == "Lab")
                    {
                        // Dates arrive as day/month/year text: Split('/') gives [day, month,
                        // year], so indexes 2, 1 and 0 feed the DateTime constructor as year,
                        // month and day. A missing part or an out-of-range value throws.
                        resultDate = recordInfo.resultDate.Split('/');

                        innerPageModel = new InnerPageModel
                        {
                            ID = recordInfo.ID,
                            Description = recordInfo.EnName,
                            Provider = recordInfo.hospitalNameEnName,
                            Date = new DateTime(Convert.ToInt32(resultDate[2]), Convert.ToInt32(resultDate[1]),
                                Convert.ToInt32(resultDate[0]))
                        };
                    }
                    else if (timelineCategoryReturnModel.EntityName == "Rad")
                    {
                        // Radiology takes hospitalName as the provider, where lab uses
                        // hospitalNameEnName.
                        resultDate = recordInfo.resultDate.Split('/');

                        innerPageModel = new InnerPageModel
                        {
                            ID = recordInfo.ID,
                            Description = recordInfo.EnName,
                            Provider = recordInfo.hospitalName,
                            Date = new DateTime(Convert.ToInt32(resultDate[2]), Convert.ToInt32(resultDate[1]),
                                 Convert.ToInt32(resultDate[0]))
                        };
                    }
                    else if (timelineCategoryReturnModel.EntityName == "Operation")
                    {
                        // Operations take their date from EndDate and use the surgeon's English
                        // name as provider.
                        resultDate = recordInfo.EndDate.Split('/');

                        innerPageModel = new InnerPageModel
                        {
                            ID = recordInfo.ID,
                            Description = recordInfo.EnName,
                            Date = new DateTime(Convert.ToInt32(resultDate[2]), Convert.ToInt32(resultDate[1]),
                                Convert.ToInt32(resultDate[0])),
                            Provider = recordInfo.SurgeonEnName
                        };
                    }
                    else if (timelineCategoryReturnModel.EntityName == "Procedure")
                    {
                        // Procedures take their date from PerformDate and use the performer's
                        // English name as provider.
                        resultDate = recordInfo.PerformDate.Split('/');
                        innerPageModel = new InnerPageModel
                        {
                            ID = recordInfo.ID,

                            Description = recordInfo.EnName,
                            Provider = recordInfo.PerformedByEnName,
                            Date = new DateTime(Convert.ToInt32(resultDate[2]), Convert.ToInt32(resultDate[1]), Convert.ToInt32(resultDate[0]))
                        };
                    }

                    // The collections are created only when the model does not already supply
                    // them, so the loop below can always add.
                    if (innerPageModel.MediaFiles == null)
                    {
                        innerPageModel.MediaFiles = new ObservableCollection<MediaFileUIModel>();
                    }
                    if (innerPageModel.DocsFiles == null)
                    {
                        innerPageModel.DocsFiles = new ObservableCollection<MediaFileUIModel>();
                    }
                    if (attachments != null)
                    {
                        // Attachments are split by IsPdf: non-PDF files go to MediaFiles with path
                        // and type only, and PDFs go to DocsFiles with a display name taken from
                        // OriginalFileName through GetBindableName.
                        foreach (var item in attachments)
                        {
                            if (!item.IsPdf)
                            {
                                MediaFileUIModel mediaFileUIModel = new MediaFileUIModel
                                {
                                    Path = item.Path,
                                    FileType = item.FileType,
                                };
                                innerPageModel.MediaFiles.Add(mediaFileUIModel);
                            }
                            else
                            {
                                MediaFileUIModel mediaFileUIModel = new MediaFileUIModel
                                {
                                    Path = item.Path,
                                    DocName = GetBindableName(item.OriginalFileName),
                                    FileType = item.FileType,
                                };
                                innerPageModel.DocsFiles.Add(mediaFileUIModel);
                            }
                        }

                    }
                    // The inner page receives the model, the raw entity name so it knows the
                    // record type, and the "Timeline" tab.
                    NavigationParameters self = new NavigationParameters();
                    self.Add("CardRecord", innerPageModel);
                    self.Add("EntityName", timelineCategoryReturnModel.EntityName);
                    self.Add(ApplicationProperties.SelectedTabKey, "Timeline");
                    await NavigationService.NavigateAsync("innerpage", self);
                }
                else if (timelineCategoryReturnModel.EntityName == "Medication")
                {
                    // The start date must be present. The end date may be null or empty, in which
                    // case EndDate stays null and the endDate array is never indexed.
                    startDate = recordInfo.StartDateTime.Split('/');
                    endDate = recordInfo.EndDateTime == null ? null : recordInfo.EndDateTime.Split('/');
                    #region "Medication"

                    // Names take the Arabic fields when Language is "ar" and the English ones
                    // otherwise. State takes the localized text MapToUIModel produced, not the raw
                    // server state.
                    medicationUIModel = new MedicationUIModel
                    {
                        ID = recordInfo.ID,
                        StartDate = new DateTime(Convert.ToInt32(startDate[2]), Convert.ToInt32(startDate[1]),
                            Convert.ToInt32(startDate[0])),
                        PhysicianName = ApplicationProperties.Language == "ar" ? recordInfo.requestingPhysicianArName : recordInfo.requestingPhysicianEnName,
                        EndDate = recordInfo.EndDateTime != null && recordInfo.EndDateTime != ""
                            ? (DateTime?)new DateTime(Convert.ToInt32(endDate[2]), Convert.ToInt32(endDate[1]), Convert.ToInt32(endDate[0]))
                            : null,
                        MedicationName = ApplicationProperties.Language == "ar" ? recordInfo.ArName : recordInfo.EnName,
                        Instructions = recordInfo.Notes,
                        State = timelineCategoryUIModel.MedicationState
                    };

                    #endregion
                    // Same attachment split as for the inner-page types, but into the medication
                    // model's own collections.
                    if (medicationUIModel.MediaFiles == null)
                    {
                        medicationUIModel.MediaFiles = new ObservableCollection<MediaFileUIModel>();
                    }
                    if (medicationUIModel.DocsFiles == null)
                    {
                        medicationUIModel.DocsFiles = new ObservableCollection<MediaFileUIModel>();
                    }
                    if (attachments != null)
                    {
                        foreach (var item in attachments)
                        {
                            if (!item.IsPdf)
                            {
                                MediaFileUIModel mediaFileUIModel = new MediaFileUIModel
                                {
                                    Path = item.Path,
                                    FileType = item.FileType,
                                };
                                medicationUIModel.MediaFiles.Add(mediaFileUIModel);
                            }
                            else
                            {
                                MediaFileUIModel mediaFileUIModel = new MediaFileUIModel
                                {
                                    Path = item.Path,
                                    DocName = GetBindableName(item.OriginalFileName),
                                    FileType = item.FileType,
                                };
                                medicationUIModel.DocsFiles.Add(mediaFileUIModel);
                            }
                        }

                    }
                    NavigationParameters self = new NavigationParameters();
                    self.Add("MedicationRecord", medicationUIModel);
                    self.Add(ApplicationProperties.SelectedTabKey, "Timeline");


                    // Unlike the other edit pages, medication opens modally and animated.
                    await NavigateToAsync("AddMedication", self, isModal: true,isAnimated: true);
                }
                else if (timelineCategoryReturnModel.EntityName == "Diagnose")
                {
                    // Diagnosis dates come from the Diag fields, and ProblemName is taken from
                    // Note; no attachments are passed to this page.
                    startDate = recordInfo.StartDateTimeDiag.Split('/');
                    endDate = recordInfo.EndDateTimeDiag == null ? null : recordInfo.EndDateTimeDiag.Split('/');
                    diagnoseUIModel = new DiagnoseUIModel
                    {
                        ID = recordInfo.ID,
                        ProblemName = recordInfo.Note,
                        StartDate = new DateTime(Convert.ToInt32(startDate[2]), Convert.ToInt32(startDate[1]), Convert.ToInt32(startDate[0])),
                        PhysicianName = ApplicationProperties.Language == "ar" ? recordInfo.PhysicianArName : recordInfo.PhysicianEnName,
                        EndDate = recordInfo.EndDateTimeDiag != null && recordInfo.EndDateTimeDiag != ""
                            ? (DateTime?)new DateTime(Convert.ToInt32(endDate[2]), Convert.ToInt32(endDate[1]), Convert.ToInt32(endDate[0]))
                            : null,
                        OccurenceName = ApplicationProperties.Language == "ar" ? recordInfo.occurenceArName : recordInfo.occurenceEnName
                    };
                    NavigationParameters self = new NavigationParameters();
                    self.Add("DiagnoseRecord", diagnoseUIModel);
                    self.Add(ApplicationProperties.SelectedTabKey, "Timeline");
                    await NavigationService.NavigateAsync("MedicalCondition", self);
                }
            }
            // Cleared after the edit navigation returns; the early network return happens before
            // IsBusy is set.
            IsBusy = false;
        }


        /// <summary>
        /// Loads the record for id and cardType, stores it in timelineCategoryReturnModel for the
        /// commands, and maps it for display. cardType must name a CategoriesEnum member, otherwise
        /// Enum.Parse throws before any server call and OnNavigatedTo's catch handles it.
        /// </summary>
        private async Task GetRecord(long id, string cardType)
        {
            IsBusy = true;
            CategoriesEnum category = (CategoriesEnum)Enum.Parse(typeof(CategoriesEnum), cardType);
            string language = ApplicationProperties.Language;
            timelineCategoryReturnModel = await MedicalRecordContext.getRecord(id, cardType);
            MapToUIModel(language, timelineCategoryReturnModel, category);
            IsBusy = false;
        }
        /// <summary>
        /// Turns the server record into TimelineCategoryUIModel for the current language, choosing
        /// Arabic fields when language is "ar" and English ones otherwise. Each case fills a
        /// different subset of fields, and the ones it leaves out keep their defaults; an
        /// EntityName with no case leaves TimelineCategoryUIModel unchanged.
        /// </summary>
        private void MapToUIModel(string language, TimelineCategoryReturnModel record, CategoriesEnum category)
        {
            IsBusy = true;
            MedicalRecordReturnModel recordInfo = record.Data as MedicalRecordReturnModel;
            if (recordInfo != null)
            {
                // Attachment paths are rewritten in place: images get URI.innerPagePath_Server
                // prepended, and any other FileType gets URI.innerPageDocumentsPath_Server. The
                // same list stays in timelineCategoryReturnModel, so the edit and tap handlers
                // later see the full URLs; each GetRecord fetches a fresh record, so the prefix is
                // added once per load.
                if (recordInfo?.attachments != null && recordInfo != null)
                {
                    if (recordInfo.attachments?.Count > 0)

                        recordInfo.attachments.ForEach(item => item.Path =
                        item.FileType == MediaFileType.Image.ToString() ?
                        URI.innerPagePath_Server + item.Path
                        : URI.innerPageDocumentsPath_Server + item.Path);
                }
            }



            // Date strings go through ConvertStringEnglishDateToArabic, with null replaced by an
            // empty string first.
            switch (record.EntityName)
            {
                case "Medication":
                    {

                        // An empty physician name shows as an empty string, the stored value "Amb
                        // Doctor" shows as "Emergency Doctor" in English or as a fixed Arabic
                        // label in Arabic, and other names pass through. State "Taking" and
                        // "Finished" map to their resources, and any other value, null included,
                        // shows as Discontinued.
                        TimelineCategoryUIModel = new TimelineCategoryUIModel
                        {
                            RecordName = language == "ar" ? recordInfo.ArName : recordInfo.EnName,
                            PhysicianName = language == "ar" ? !string.IsNullOrEmpty(recordInfo.requestingPhysicianArName) ? (recordInfo.requestingPhysicianArName.Equals("Amb Doctor") == false ? recordInfo.requestingPhysicianArName : "طبيب طوارئ") : string.Empty : !string.IsNullOrEmpty(recordInfo.requestingPhysicianEnName) ? recordInfo.requestingPhysicianEnName.Equals("Amb Doctor") == false ? recordInfo.requestingPhysicianEnName : "Emergency Doctor" : string.Empty,
                            StartDate = CustomActions.Common.DateHelper.ConvertStringEnglishDateToArabic(recordInfo?.StartDateTime ?? string.Empty),
                            EndDate = CustomActions.Common.DateHelper.ConvertStringEnglishDateToArabic(recordInfo?.EndDateTime ?? string.Empty),
                            Details = language == "ar" ? recordInfo.DetailsArName : recordInfo.DetailsEnName,
                            MedicationNotes = recordInfo.Notes,
                            MedicationState = recordInfo.State == "Taking" ? Resource.Taking
                            : recordInfo.State == "Finished" ? Resource.Finished : Resource.Discontinued,
                            IsManaulAdd = recordInfo.IsManualAdd,
                            MedicationUrgencyName = language == "ar" ? recordInfo.UrgencyArName : recordInfo.UrgencyEnName,
                            attachments = recordInfo.attachments
                        };
                        break;
                    }

                case "Operation":
                    {

                        // Operations fill both StartDate and EndDate from the record, plus the
                        // surgeon assistant and anesthesia type; OnNavigatedTo sets only the
                        // end-date label for this type.
                        TimelineCategoryUIModel = new TimelineCategoryUIModel
                        {
                            RecordName = language == "ar" ? recordInfo.ArName : recordInfo.EnName,
                            PhysicianName = language == "ar" ? recordInfo.SurgeonArName : recordInfo.SurgeonEnName,
                            StartDate = CustomActions.Common.DateHelper.ConvertStringEnglishDateToArabic(recordInfo?.StartDate ?? string.Empty),
                            IsManaulAdd = recordInfo.IsManualAdd,
                            EndDate = CustomActions.Common.DateHelper.ConvertStringEnglishDateToArabic(recordInfo?.EndDate ?? string.Empty),
                            SurgeonAssistant = language == "ar" ? recordInfo.SurgeonAssistantArName : recordInfo.SurgeonAssistantEnName,
                            AnesthesiaType = language == "ar" ? recordInfo.AnesthesiaTypeArName : recordInfo.AnesthesiaTypeEnName,
                            attachments = recordInfo.attachments

                        };
                        break;
                    }
                case "Procedure":
                    {
                        // Procedure details always come from the English field, whatever the
                        // language.
                        TimelineCategoryUIModel = new TimelineCategoryUIModel
                        {
                            RecordName = language == "ar" ? recordInfo.ArName : recordInfo.EnName,
                            PhysicianName = language == "ar" ? recordInfo.PerformedByArName : recordInfo.PerformedByEnName,
                            StartDate = CustomActions.Common.DateHelper.ConvertStringEnglishDateToArabic(recordInfo?.PerformDate ?? string.Empty),
                            Details = recordInfo.DetailsEnName,
                            IsManaulAdd = recordInfo.IsManualAdd,
                            MedicationNotes = recordInfo.Notes,
                            attachments = recordInfo.attachments
                        };
                        break;
                    }
                case "Rad":
                    {
                        SecoundSectionTitle = Resource.RadReport;

                        // Radiology details come from imagingNote, and the hospital name is taken
                        // from hospitalName in both languages.
                        TimelineCategoryUIModel = new TimelineCategoryUIModel
                        {
                            RecordName = language == "ar" ? recordInfo.ArName : recordInfo.EnName,
                            StartDate = CustomActions.Common.DateHelper.ConvertStringEnglishDateToArabic(recordInfo?.resultDate ?? string.Empty),
                            Details = recordInfo.imagingNote,
                            IsManaulAdd = recordInfo.IsManualAdd,
                            attachments = recordInfo.attachments,
                            HospitalName = recordInfo.hospitalName
                        };
                        break;
                    }
                case "Diagnose":
                    {
                        // RecordName is the user's Note for manually added diagnoses and the ICD
                        // name otherwise; this case sets no attachments.
                        TimelineCategoryUIModel = new TimelineCategoryUIModel
                        {
                            RecordName = recordInfo.IsManualAdd ? recordInfo.Note : recordInfo.icdCodeICDName,
                            StartDate = CustomActions.Common.DateHelper.ConvertStringEnglishDateToArabic(recordInfo?.StartDateTimeDiag ?? string.Empty),
                            EndDate = CustomActions.Common.DateHelper.ConvertStringEnglishDateToArabic(recordInfo?.EndDateTimeDiag ?? string.Empty),
                            OccurrenceName = language == "ar" ? recordInfo.occurenceArName : recordInfo.occurenceEnName,
                            IsItChronic = language == "ar" ? recordInfo.ChronicarName : recordInfo.ChronicenName,
                            StillActive = language == "ar" ? recordInfo.StillActivearName : recordInfo.StillActiveenName,
                            PhysicianName = language == "ar" ? recordInfo.PhysicianArName : recordInfo.PhysicianEnName,
                            IsManaulAdd = recordInfo.IsManualAdd
                        };
                        break;
                    }
                case "DiagnoseICD":
                    {
                        // The ICD-based diagnosis always shows the ICD name; in Arabic the
                        // occurrence text comes from outComeArName, while English uses
                        // occurenceEnName.
                        TimelineCategoryUIModel = new TimelineCategoryUIModel
                        {
                            RecordName = recordInfo.icdCodeICDName,
                            StartDate = CustomActions.Common.DateHelper.ConvertStringEnglishDateToArabic(recordInfo?.StartDateTimeDiag ?? string.Empty),
                            EndDate = CustomActions.Common.DateHelper.ConvertStringEnglishDateToArabic(recordInfo?.EndDateTimeDiag ?? string.Empty),
                            OccurrenceName = language == "ar" ? recordInfo.outComeArName : recordInfo.occurenceEnName,
                            IsItChronic = language == "ar" ? recordInfo.ChronicarName : recordInfo.ChronicenName,
                            StillActive = language == "ar" ? recordInfo.StillActivearName : recordInfo.StillActiveenName,
                            PhysicianName = language == "ar" ? recordInfo.PhysicianArName : recordInfo.PhysicianEnName,
                            IsManaulAdd = recordInfo.IsManualAdd
                        };
                        break;
                    }
                case "Lab":
                    {
                        SecoundSectionTitle = Resource.Lab;

                        // LabTable holds the rows deserialized from the labTable JSON, or an empty
                        // list when labTable is null.
                        TimelineCategoryUIModel = new TimelineCategoryUIModel
                        {
                            RecordName = language == "ar" ? recordInfo.ArName : recordInfo.EnName,
                            StartDate = CustomActions.Common.DateHelper.ConvertStringEnglishDateToArabic(recordInfo?.resultDate ?? string.Empty),
                            LabTable = recordInfo.labTable == null ? new List<LabComponentUIModel>() : MapToLabCompenentUIModel(recordInfo.labTable),
                            PhysicianName = language == "ar" ? recordInfo.requestingPhysicianArName : recordInfo.requestingPhysicianEnName,
                            IsManaulAdd = recordInfo.IsManualAdd,
                            HospitalName = language == "ar" ? recordInfo.hospitalNameArName : recordInfo.hospitalNameEnName,
                            attachments = recordInfo.attachments
                        };
                        break;
                    }
            }
            // ShowEmptyView is set to true after every mapping, whichever case ran.
            ShowEmptyView = true;
            IsBusy = false;
        }

        /// <summary>
        /// Deserializes the lab table JSON into component rows with Json.NET; a JSON "null" yields
        /// null and malformed JSON throws, which reaches the catch in OnNavigatedTo through
        /// GetRecord.
        /// </summary>
        private List<LabComponentUIModel> MapToLabCompenentUIModel(string labtableString)
        {
            return JsonConvert.DeserializeObject<List<LabComponentUIModel>>(labtableString.ToString());
        }

        /// <summary>
        /// Handles two arrivals. Coming back here after a successful add or edit elsewhere pops
        /// this page as well; otherwise the card type and id are read, the labels are set and the
        /// record is loaded.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // When a page opened from here navigates back with
            // BackFromSuccessAddingMedicalRecordKey, this card pops itself too, forwarding the
            // same parameters, so the user lands on the previous page and no reload happens here.
            if (parameters != null && parameters.GetNavigationMode() == NavigationMode.Back &&
                parameters.ContainsKey(ApplicationProperties.BackFromSuccessAddingMedicalRecordKey))
            {
                await GoBackAsync(useModalNavigation: true, keyValuePairs: parameters as NavigationParameters);
                return;
            }

            if (parameters != null && parameters.ContainsKey("selectedTab"))
            {
                SelectedTab = parameters.GetValue<string>("selectedTab");
            }
            if (parameters != null && parameters.ContainsKey("VisitId"))
            {
                VisitId = parameters.GetValue<int>("VisitId");
            }
            // Both "CardType" and "ID" are required; without either, labels and data stay empty.
            // "ID" must hold a boxed long, because unboxing a boxed int with (long) throws
            // InvalidCastException.
            if (parameters.ContainsKey("CardType") && parameters.ContainsKey("ID"))
            {
                cardType = parameters["CardType"] as string;
                id = (long)(parameters["ID"]);

                if (parameters.ContainsKey("FromVisitDetailsRecords"))
                {
                    FromVisitDetailsRecords = (bool)parameters["FromVisitDetailsRecords"];
                }

                // Each case sets only the labels its layout shows and, when opened from visit
                // details, logs a per-type analytics event; "DiagnoseICD" logs none. A card type
                // that matches no case sets no labels, and GetRecord still runs.
                switch (cardType)
                {
                    case "Lab":
                        {
                            PageTitle = Resource.Lab;

                            NameTitle = Resource.ManageInnerPage_Lab_Result;
                            StartDateTitle = Resource.ManageInnerPage_Lab_Date;
                            DoctorNameTitle = Resource.ManageInnerPage_Lab_Provider;
                            HospitalTitle = Resource.hospitalName;
                            if (FromVisitDetailsRecords)
                                EventsHelper.TrackEvent("VisitDetails_Lab_Clicked");
                            break;
                        }
                    case "Rad":
                        {
                            PageTitle = Resource.Rad;

                            NameTitle = Resource.ManageInnerPage_Rad_Result;
                            StartDateTitle = Resource.ManageInnerPage_Rad_Date;
                            DoctorNameTitle = Resource.ManageInnerPage_Rad_Provider;
                            DetailsTitle = Resource.imagingNote;
                            HospitalTitle = Resource.hospitalName;
                            if (FromVisitDetailsRecords)
                                EventsHelper.TrackEvent("VisitDetails_Rad_Clicked");
                            break;
                        }
                    case "Operation":
                        {
                            PageTitle = Resource.Operation;

                            NameTitle = Resource.ManageInnerPage_Operation_Result_Operation;
                            EndDateTitle = Resource.ManageInnerPage_Operation_Date;
                            DoctorNameTitle = Resource.ManageInnerPage_Operation_Provider_Operation;
                            SurgeonAssistantTitle = Resource.ManageInnerPage_Operation_Assistant;
                            AnesthesiaTypeTitle = Resource.ManageInnerPage_Operation_AnesthesiaType;
                            if (FromVisitDetailsRecords)
                                EventsHelper.TrackEvent("VisitDetails_Operation_Clicked");
                            break;
                        }
                    case "Procedure":
                        {
                            PageTitle = Resource.Procedure;

                            NameTitle = Resource.ManageInnerPage_Procedure_Result;
                            StartDateTitle = Resource.ManageInnerPage_Procedure_Date;
                            DoctorNameTitle = Resource.ManageInnerPage_Procedure_Provider;

                            DetailsTitle = Resource.detailsEnName;
                            NotesTitle = Resource.notes;
                            if (FromVisitDetailsRecords)
                                EventsHelper.TrackEvent("VisitDetails_Procedure_Clicked");
                            break;
                        }
                    case "Medication":
                        {
                            PageTitle = Resource.Medication;

                            NameTitle = Resource.MedicationName;
                            StartDateTitle = Resource.MedicationStartDate;
                            DoctorNameTitle = Resource.Medication_DoctorName;
                            EndDateTitle = Resource.MedicationEndDate;
                            StateTitle = Resource.state;
                            UrgencyTitle = Resource.urgencyName;
                            DetailsTitle = Resource.MedicationDetails;
                            NotesTitle = Resource.notes;
                            if (FromVisitDetailsRecords)
                                EventsHelper.TrackEvent("VisitDetails_Medication_Clicked");
                            break;
                        }
                    case "Diagnose":
                        {
                            PageTitle = Resource.MedicalConditionTitle;

                            NameTitle = Resource.Diagnose_Name;
                            StartDateTitle = Resource.Diagnose_StartDate;
                            DoctorNameTitle = Resource.Diagnose_DoctorName;
                            StillTitle = Resource.stillActiveenName;
                            OccurenceTitle = Resource.occurenceEnName;
                            ChronicTitle = Resource.Diagnose_Chronic;
                            EndDateTitle = Resource.Diagnose_EndDate;
                            if (FromVisitDetailsRecords)
                                EventsHelper.TrackEvent("VisitDetails_MedicalCondition_Clicked");
                            break;
                        }
                    case "DiagnoseICD":
                        {
                            PageTitle = Resource.MedicalConditionTitle;

                            NameTitle = Resource.Diagnose_Name;
                            StartDateTitle = Resource.Diagnose_StartDate;
                            DoctorNameTitle = Resource.Diagnose_DoctorName;
                            StillTitle = Resource.stillActiveenName;
                            OccurenceTitle = Resource.occurenceEnName;
                            ChronicTitle = Resource.Diagnose_Chronic;
                            EndDateTitle = Resource.Diagnose_EndDate;
                            break;
                        }
                }

                // Load failures, including the Enum.Parse check, server errors and lab JSON
                // errors, are logged and clear IsBusy instead of escaping the navigation callback.
                try
                {
                    await GetRecord(id, cardType);
                }
                catch (Exception exc)
                {
                    IsBusy = false;
                    LogUnhandledException(exc);
                }
            }
        }
        #endregion
    }
}
