/*
 * Drives the page that shows one care-calendar reminder and the actions a user can take on it.
 * OnNavigatedTo reads the reminder id, GetReminderDetails loads the record through
 * CareCalendarContext, maps it into the bound UI model and formats the time, date and interval
 * texts, and only then is the action sheet built, because the sheet reads the edit and
 * notification state that the load sets. The sheet's commands edit the reminder on the add/edit
 * page, switch its notification on directly or off after a confirmation popup, or delete it after
 * confirmation. A notification switch reloads the details in place, while a delete marks the
 * care-calendar lists for refresh and goes back with the BackToCareTimeline flag.
 */
using AutoMapper;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.DTOs.CareCalendar;
using PHR_MVVM.Business.Models.InnerPage;
using PHR_MVVM.CustomComponents.Popups;
using PHR_MVVM.Helpers;
using PHR_MVVM.Models;
using PHR_MVVM.Models.CareCalendar;
using PHR_MVVM.Singletons;
using PHR_MVVM.Theme;
using Plugin.XamarinFormsSaveOpenPDFPackage;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Prism.Unity;
using CustomActions.Common;

namespace PHR_MVVM.ViewModels.CareCalendar
{
    public class ReminderDetailsPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Id of the shown reminder, taken from the "RecordId" navigation parameter; the load,
        /// notification switch and delete all send this value to the server.
        /// </summary>
        public int RecordId;
        /// <summary>
        /// Raw reminder from the last successful load, handed unchanged to the edit page; until a
        /// load succeeds it is an empty model.
        /// </summary>
        ReminderDetailsModel reminderDetails = new ReminderDetailsModel();
        private CareCalendarContext _careCalendarContext;
        private ObservableCollection<GeneralActionListModel> actionSheetCollection;
        public ObservableCollection<GeneralActionListModel> ActionSheetCollection { get { return actionSheetCollection; } set { SetProperty(ref actionSheetCollection, value); } }
        /// <summary>
        /// Display copy of the reminder produced by the mapper, with its start time, start date and
        /// remind-before texts replaced by localized strings after mapping.
        /// </summary>
        public ReminderDetailsModelUI TreatmentPlanRecordModelUI { get => _TreatmentPlanRecordModelUI; set => SetProperty(ref _TreatmentPlanRecordModelUI, value); }
        public string RepeatEvery { get => _repeatEvery; set => SetProperty(ref _repeatEvery, value); }
        public bool IsEditEnable { get => isEditEnable; set => SetProperty(ref isEditEnable, value); }
        public string EndAfter { get => _endAfter; set => SetProperty(ref _endAfter, value); }
        public string JpgImage { get => jpgImage; set => SetProperty(ref jpgImage, value); }
        /// <summary>
        /// Holds the label of the action the user can take next, not a flag: the enable text when
        /// notifications are off and the disable text when they are on, and
        /// NotificationEnableCommandExecute branches on it.
        /// </summary>
        public string IsNotificationEnabled { get => isNotificationEnabled; set => SetProperty(ref isNotificationEnabled, value); }
        public string NotificationIcon { get => notificationIcon; set => SetProperty(ref notificationIcon, value); }

        #region Commands

        public Prism.Commands.DelegateCommand<object> GoToSettingsPopUPCommand { get; set; }
        public Prism.Commands.DelegateCommand<object> EditCommand { get; set; }
        public Prism.Commands.DelegateCommand<object> NotificationEnableCommand { get; set; }
        public Prism.Commands.DelegateCommand<object> DeleteCommand { get; set; }
        public Prism.Commands.DelegateCommand<object> CloseReminderSheet { get; set; }
        public Prism.Commands.DelegateCommand<object> DownloadPdfFileCommand { get; set; }
        public Prism.Commands.DelegateCommand<object> DownloadImageCommand { get; set; }
        public Prism.Commands.DelegateCommand<object> BackCommand { get; set; }
        #endregion

        string _repeatEvery;
        bool isEditEnable;
        ReminderDetailsModelUI _TreatmentPlanRecordModelUI=new ReminderDetailsModelUI();
        string _endAfter;
        private string jpgImage;
        private string isNotificationEnabled;
        private string notificationIcon;

        [Obsolete]
        public ReminderDetailsPageViewModel(IMapper mapper, INavigationService navigationService, CareCalendarContext careCalendarContext)
           : base(mapper, navigationService)
        {
            _careCalendarContext = careCalendarContext;
            PageTitle = string.Format(Resource.ReminderDetails);
            initCommands();
        }

        [Obsolete]
        private void initCommands()
        {
            // Each command runs its handler through the base handler with no can-execute delegate
            // of its own, passes failures to LogUnhandledException, and is disabled while
            // IsNotNavigating is false so a tap cannot start a second navigation.
            EditCommand = new Abstractions.BaseCommandHandler<object>(arg => EditCommandExecute(arg), null, LogUnhandledException)
                       .ObservesCanExecute(() => IsNotNavigating);
            NotificationEnableCommand = new Abstractions.BaseCommandHandler<object>(arg => NotificationEnableCommandExecute(arg), null, LogUnhandledException)
                       .ObservesCanExecute(() => IsNotNavigating);
            DeleteCommand = new Abstractions.BaseCommandHandler<object>(arg => DeleteCommandExecute(arg), null, LogUnhandledException)
                       .ObservesCanExecute(() => IsNotNavigating);
            DownloadPdfFileCommand = new Abstractions.BaseCommandHandler<object>(arg => DownloadPdfFileCommandExecute(arg), null, LogUnhandledException)
                       .ObservesCanExecute(() => IsNotNavigating);
            BackCommand = new Abstractions.BaseCommandHandler<object>(arg => BackCommandExecute (arg), null, LogUnhandledException)
                       .ObservesCanExecute(() => IsNotNavigating);
        }

        /// <summary>
        /// Returns to the previous page carrying BackToCareTimeline set to 1, the same flag the
        /// delete and the forwarding branch of OnNavigatedTo send.
        /// </summary>
        async void BackCommandExecute(object obj)
        {
            await NavigationService.GoBackAsync( new NavigationParameters() {
                {"BackToCareTimeline", 1 }
            } );
        }

        [Obsolete]
        private void DownloadPdfFileCommandExecute(object obj)
        {
            // The Uri constructor throws when PdfFullPath is null or not an absolute address, so
            // the PDF only opens if the mapped model holds a full path.
            Device.OpenUri(new Uri(TreatmentPlanRecordModelUI.PdfFullPath));
        }

        /// <summary>
        /// Closes the action sheet first, then shows a confirmation popup naming the reminder; the
        /// delete itself runs only from the popup's second button.
        /// </summary>
        async void DeleteCommandExecute(object obj)
        {
            CloseReminderSheet.Execute(null);
            var removeReminderPopUP = new SaveRecordSuccessfullyPopup()
            {
                BgColor = (Color)Application.Current.Resources["BackgroundLightGrey"],
                CenteredImage = (ImageSource)"ic_delete_confirm",
                FirstTitle = Resource.AboutToDelete,
                SecondTitle_1 = Resource.CanNotRetreive,
                BoldTitle = TreatmentPlanRecordModelUI.ReminderName,
                FirstButton = Resource.Cancel,
                SecondButton = Resource.Delete,
                SecondButtoNStyle = (Style)Application.Current.Resources["DeletebtnStyle"],
                FirstButtonStyle = (Style)Application.Current.Resources["BlueCancelbtnStyle"],
                ClosePopUpCommand = new Command(async () => {
                    await PopupNavigation.Instance.PopAsync();
                }),
                FirstButtonCommand = new Command(async () => {
                    await PopupNavigation.Instance.PopAsync();
                }),
                SecondButtonCommand = new Command(async () => {
                    // The network check comes before IsBusy is set, so an offline tap leaves the
                    // popup open with no busy indicator.
                    if (!CheckNetworkConnection())
                        return;
                    IsBusy = true;
                    try
                    {
                        // On a false result the popup stays open and nothing is refreshed; only a
                        // successful delete closes it and leaves the page.
                        var deletedSucccessfully = await _careCalendarContext.DeleteReminder(RecordId);
                        if (deletedSucccessfully)
                        {
                            await PopupNavigation.Instance.PopAsync();
                            // Both flags are set before going back so the today list and the
                            // records list reload the next time they are read, now without the
                            // deleted reminder.
                            SingletonCareCalendar.CurrentInstance.SetTodayRemindersNeedUpdateValue(true);
                            SingletonCareCalendar.CurrentInstance.SetRecordsNeedUpdateValue(true);
                           await NavigationService.GoBackAsync(new NavigationParameters()
                            {
                                {"BackToCareTimeline", 1 }
                            } );
                        }
                    }
                    catch (Exception ex)
                    {
                        LogUnhandledException(ex);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                })
            };

            // Pushing the popup ends this method; its buttons run later on their own.
            await PopupNavigation.Instance.PushAsync(removeReminderPopUP);
        }

        /// <summary>
        /// The same server call flips the notification either way: turning it on happens at once,
        /// while turning it off first asks for confirmation.
        /// </summary>
        async void NotificationEnableCommandExecute(object obj)
        {
            if (IsNotificationEnabled == Resource.EnableNotification)
            {
                if (!CheckNetworkConnection())
                    return;
                try
                {
                    IsBusy = true;
                    // Only a true result starts the refresh; otherwise the busy flag is cleared
                    // and the sheet stays open.
                    var SwitchIsOk = await _careCalendarContext.SwitchNotificationForReminder(RecordId);

                    if (SwitchIsOk)
                    {
                        // The overlay is shown for half a second before the details are reloaded,
                        // so the new label and icon appear after the animation.
                        ShowAnimationOverlay = true;
                        await Task.Delay(500);
                        ShowAnimationOverlay = false;
                        // Reloading refreshes IsNotificationEnabled and NotificationIcon and
                        // rewrites the matching action-sheet row, so the menu shows the opposite
                        // action next time.
                        await GetReminderDetails(RecordId);
                        EventsHelper.TrackEvent("Settings_EnableNotification_Clicked");
                        CloseReminderSheet.Execute(null);
                    }
                }

                catch (Exception ex)
                {
                    LogUnhandledException(ex);
                }
                finally
                {
                    IsBusy = false;
                }
            }
            else
            {
                CloseReminderSheet.Execute(null);
                var stopNotificationPopup = new SaveRecordSuccessfullyPopup()
                {
                    BgColor = (Color)Application.Current.Resources["BackgroundLightGrey"],
                    CenteredImage = (ImageSource)"ic_notification_confirm",
                    FirstTitle = Resource.AboutToStopNotification,
                    SecondTitle_1 = Resource.TurnBackAgain,
                    FirstButtonStyle = (Style)Application.Current.Resources["BlueCancelbtnStyle"],
                    BoldTitle = TreatmentPlanRecordModelUI.ReminderName,
                    FirstButton = Resource.Cancel,
                    SecondButton = Resource.Stop,
                    SecondButtoNStyle = (Style)Application.Current.Resources["DeletebtnStyle"],
                    ClosePopUpCommand = new Command(async () =>
                    {
                        await PopupNavigation.Instance.PopAsync();
                    }),
                    FirstButtonCommand = new Command(async () =>
                    {
                        await PopupNavigation.Instance.PopAsync();
                    }),
                    SecondButtonCommand = new Command(async () =>
                    {
                        if (!CheckNetworkConnection())
                            return;
                        try
                        {
                            IsBusy = true;
                            // The returned value is not checked in this branch: the popup is
                            // closed and the details are reloaded whatever the server answers, so
                            // the shown state follows what the reload returns.
                            await _careCalendarContext.SwitchNotificationForReminder(RecordId);

                            await PopupNavigation.Instance.PopAsync();
                            await GetReminderDetails(RecordId);
                            EventsHelper.TrackEvent("DisableNotification_Stop_Clicked");
                        }

                        catch (Exception ex)
                        {
                            LogUnhandledException(ex);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    })
                };

                await PopupNavigation.Instance.PushAsync(stopNotificationPopup);
            }
        }

        /// <summary>
        /// Builds the reminder type from the display model's type id and type name, and opens the
        /// add/edit page in edit mode with the raw reminder from the last load.
        /// </summary>
        async Task EditCommandExecute(object obj)
        {
            var reminderType = new MedicalRecordTypes()
            {
                Id = TreatmentPlanRecordModelUI.RecordTypeId,
                Name = TreatmentPlanRecordModelUI.ReminderTypeName
            };
            await NavigateToAsync("AddRecordReminder", new NavigationParameters()
            {
                { "ReminderType", reminderType },
                {"EditMode", true },
                {"ReminderModel",reminderDetails }
            },true, true);
        }

        /// <summary>
        /// Does nothing when offline; any failure is logged and leaves the earlier values on
        /// screen, and IsBusy is cleared either way.
        /// </summary>
        async Task GetReminderDetails(int Id)
        {
            if (!CheckNetworkConnection())
                return;
            try
            {
                IsBusy = true;
                var reminderDetails = await _careCalendarContext.GetReminderDetails(RecordId);
                this.reminderDetails = reminderDetails;
                // The loaded reminder has its Id set to the method's argument before it is kept,
                // so the edit page receives the id this page was opened with.
                this.reminderDetails.Id = Id;
                LogEventsForReminderDetails(reminderDetails.RecordTypeId);
                // A disabled notification makes the next action "enable" with the bell icon; an
                // enabled one makes it "disable" with the slashed-bell icon.
                if (reminderDetails.NotificationDisabled)
                {
                    IsNotificationEnabled = CustomActions.Common.Translation.Resx.Resource.EnableNotification;
                    NotificationIcon = FACodes.bells;
                }
                else
                {
                    IsNotificationEnabled = CustomActions.Common.Translation.Resx.Resource.DisableNotification;
                    NotificationIcon = FACodes.bell_slash;
                }
                // On the first load the sheet does not exist yet and this block is skipped;
                // OnNavigatedTo builds it afterwards from the same values.
                if (ActionSheetCollection != null)
                {
                    // More than two rows means the three-row layout of a manual reminder, where
                    // row 1 is the notification toggle and row 0 is edit; the two-row layout has
                    // the toggle at row 0 and no edit row.
                    if (ActionSheetCollection?.Count > 2)
                    {
                        ActionSheetCollection[1].Actiontitle = IsNotificationEnabled;
                        ActionSheetCollection[1].Icon = NotificationIcon;
                        // Row 0 is hidden when the reloaded reminder is no longer manual; the
                        // sheet keeps three rows.
                        ActionSheetCollection[0].IsVisible = reminderDetails.IsManual;
                    }
                    else if (ActionSheetCollection?.Count > 0)
                    {
                        ActionSheetCollection[0].Actiontitle = IsNotificationEnabled;
                        ActionSheetCollection[0].Icon = NotificationIcon;
                    }
                }
                // Editing is allowed only for manual reminders, and this value also picks between
                // the three-row and two-row sheet.
                IsEditEnable = reminderDetails.IsManual;
                TreatmentPlanRecordModelUI = Mapper.Map<ReminderDetailsModelUI>(reminderDetails);
                // A PlanId of 0 is the general plan (the first of the plan list), so its localized
                // name is shown instead of the server's.
                if (reminderDetails.PlanId == 0)
                    TreatmentPlanRecordModelUI.PlanName = Resource.GeneralPlan;
                TreatmentPlanRecordModelUI.StartTime = DateHelper.convertEnglishTimeToArabic(reminderDetails.StartTime.ToString());
                TreatmentPlanRecordModelUI.StartDate = DateHelper.ConvertDateToString(reminderDetails.StartDate);
                // Built as count, a space, then the translated unit; for example a RemindBefore of
                // 15 becomes the digits of 15 passed through ConvertNumberToArabic, a space, and
                // TranslateDurationInterval of its unit.
                TreatmentPlanRecordModelUI.RemindBefore = DateHelper.ConvertNumberToArabic(reminderDetails.RemindBefore.ToString()) + " " + DateHelper.TranslateDurationInterval(reminderDetails.RemindBeforeTimeUnit);
                // RepeatEvery and EndAfter are set only for repeating reminders; otherwise they
                // keep their earlier values, which are null on a first load.
                if (reminderDetails.Repeat)
                {
                    RepeatEvery = DateHelper.ConvertNumberToArabic(reminderDetails.RepeatEvery.ToString()) + " " + DateHelper.TranslateDurationInterval(reminderDetails.RepeatEveryTimeUnit);
                    // A null EndAfter means the repetition never stops, so the localized endless
                    // text is shown instead of a count and unit.
                    if (reminderDetails.EndAfter == null)
                        EndAfter = Resource.Endless;
                    else
                        EndAfter = DateHelper.ConvertNumberToArabic(reminderDetails.EndAfter.ToString()) + " " + DateHelper.TranslateDurationInterval(reminderDetails.EndAfterTimeUnit);
                }
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Sends one analytics event named after the record type that was opened; type ids not
        /// listed send nothing.
        /// </summary>
        private void LogEventsForReminderDetails(int recordTypeId)
        {
            switch (recordTypeId)
            {
                case 5:
                    EventsHelper.TrackEvent("CareReminder_Lab_Clicked");
                    break;
                case 6:
                    EventsHelper.TrackEvent("CareReminder_Rad_Clicked");
                    break;
                case 4:
                    EventsHelper.TrackEvent("CareReminder_Procedure_Clicked");
                    break;
                case 12:
                    EventsHelper.TrackEvent("CareReminder_Examination_Clicked");
                    break;
                case 1:
                    EventsHelper.TrackEvent("CareReminder_Medication_Clicked");
                    break;
                case 13:
                    EventsHelper.TrackEvent("CareReminder_FollowUp_Clicked");
                    break;

            }
        }

        /// <summary>
        /// The "RecordId" parameter takes priority: the details are loaded and awaited before the
        /// action sheet is built below, so the sheet sees the loaded edit and notification state.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters != null && parameters.ContainsKey("RecordId"))
            {
                RecordId = parameters.GetValue<int>("RecordId");
               await GetReminderDetails(RecordId);
            }
            else if (parameters != null && parameters.ContainsKey("BackToCareTimeline"))
            {
                 await NavigationService.GoBackAsync( new NavigationParameters()
                            {
                                {"BackToCareTimeline", 1 }
                            });
            }

            // Runs after either branch, and also when neither parameter is present; the sheet is
            // then built from the values of the last load, or from defaults if none has run.
            if(isEditEnable)
            ActionSheetCollection = new ObservableCollection<GeneralActionListModel>()
            {
                new GeneralActionListModel { Actiontitle = CustomActions.Common.Translation.Resx.Resource.EditReminder,Icon=FACodes.Edit,IsVisible=IsEditEnable, LblColor=(Color)Application.Current.Resources["BlackColor"],IconColor=(Color)Application.Current.Resources["OceanBlueColor"], ActionCommand=EditCommand},
                new GeneralActionListModel { Actiontitle = IsNotificationEnabled,Icon=NotificationIcon, LblColor=(Color)Application.Current.Resources["BlackColor"],IconColor=(Color)Application.Current.Resources["OceanBlueColor"],ActionCommand=NotificationEnableCommand},
                new GeneralActionListModel { Actiontitle = CustomActions.Common.Translation.Resx.Resource.DeleteReminder, Icon=FACodes.trash_can, LblColor=(Color)Application.Current.Resources["Red"],IconColor=(Color)Application.Current.Resources["Red"],ActionCommand=DeleteCommand}
            };
            else
                ActionSheetCollection = new ObservableCollection<GeneralActionListModel>()
            {
                new GeneralActionListModel { Actiontitle = IsNotificationEnabled,Icon=NotificationIcon, LblColor=(Color)Application.Current.Resources["BlackColor"],IconColor=(Color)Application.Current.Resources["OceanBlueColor"],ActionCommand=NotificationEnableCommand},
                new GeneralActionListModel { Actiontitle = CustomActions.Common.Translation.Resx.Resource.DeleteReminder, Icon=FACodes.trash_can, LblColor=(Color)Application.Current.Resources["Red"],IconColor=(Color)Application.Current.Resources["Red"],ActionCommand=DeleteCommand}
            };
        }

  
    }
}
