/*
 * Runs a risk assessment questionnaire one question at a time. On navigation it takes the
 * assessment id passed in, fetches and maps the assessment, and flattens every section's questions
 * into QuestionList, with FinalQuestionListResult built from the same items. CurrentIndex points
 * into both lists: answer taps edit the current question, and Next and Previous move between
 * questions. Next on the last question hands the model and the answered list to the following
 * page, sending guests through login first. Back and cancel go either to the speciality page or to
 * the previous page, depending on whether the page was opened from a result page.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using CustomActions.Common.Config;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.RiskAssessment;
using PHR_MVVM.CustomComponents.Popups;
using PHR_MVVM.Helpers;
using PHR_MVVM.Models.RiskAssessment;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using CustomActions.Common.Cache;

namespace PHR_MVVM.ViewModels
{
    public class RiskAssessmentQuestionsPageViewModel : BaseViewModel
    {
        #region Private Variables
        /// <summary>
        /// Data source for the questionnaire, injected by the container and used only by
        /// GetQuestions.
        /// </summary>
        RiskAssessmentContext _riskAssessmentContext;
        /// <summary>
        /// Set when the incoming parameters contain the FromResultPage key; it decides where back
        /// and cancel lead.
        /// </summary>
        private bool isFromResultPage;

        /// <summary>
        /// Starts as Submit, so an assessment with a single question never shows Next; GetQuestions
        /// switches it to Next when there are two or more.
        /// </summary>
        private string nextText = Resource.Submit;
        private RiskQuestionsModelUI riskAssessmentModel = new RiskQuestionsModelUI();
        /// <summary>
        /// Flat list of every question across all sections, in section order; CurrentIndex selects
        /// the one on screen.
        /// </summary>
        private ObservableCollection<QuestionUI> questionList;
        /// <summary>
        /// Holds the same question items as QuestionList, in the same order, and is passed on as
        /// QuestionListWithAnswers at submit.
        /// </summary>
        private ObservableCollection<QuestionUI> finalQuestionListResult;
        /// <summary>
        /// Zero-based position shared by both lists; Next and Previous keep it between 0 and the
        /// last index.
        /// </summary>
        private int currentIndex;
        #endregion
        #region Public

        public bool IsFromResultPage
        {
            get => isFromResultPage;
            set
            {
                SetProperty(ref isFromResultPage, value);
            }
        }

        public string NextText
        {
            get => nextText;
            set
            {
                SetProperty(ref nextText, value);
            }
        }

        public ObservableCollection<QuestionUI> QuestionList
        {
            get
            {
                return questionList;
            }
            set
            {
                SetProperty(ref questionList, value);
            }
        }

        public ObservableCollection<QuestionUI> FinalQuestionListResult
        {
            get
            {
                return finalQuestionListResult;
            }
            set
            {
                SetProperty(ref finalQuestionListResult, value);
            }
        }

        public int CurrentIndex
        {
            get { return currentIndex; }
            set
            {
                SetProperty(ref currentIndex, value);
            }
        }

        public RiskQuestionsModelUI RiskAssessmentModel
        {
            get
            {
                return riskAssessmentModel;
            }
            set
            {
                SetProperty(ref riskAssessmentModel, value);
            }
        }
        #endregion
        #region Commands

        public DelegateCommand<object> BackCommand { get; }

        public DelegateCommand<object> CancelButtonCommand { get; }

        public DelegateCommand<object> NextButtonCommand { get; }

        public DelegateCommand<object> PerviousButtonCommand { get; }

        public DelegateCommand<object> AnswerCheckedCommand { get; }
        #endregion

        #region Ctor
        public RiskAssessmentQuestionsPageViewModel(IMapper mapper, INavigationService navigationService, RiskAssessmentContext riskAssessmentContext)
            : base(mapper, navigationService)
        {
            _riskAssessmentContext = riskAssessmentContext;

            // Every command observes IsNotNavigating, so all buttons are disabled while a
            // navigation runs, and their exceptions go to LogUnhandledException.
            CancelButtonCommand = new BaseCommandHandler<object>(ShowCancelPopup,
            exceptionHandler: LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            NextButtonCommand = new BaseCommandHandler<object>(NextButtonCommandExcute,
             exceptionHandler: LogUnhandledException)
            .ObservesCanExecute(() => IsNotNavigating);

            PerviousButtonCommand = new BaseCommandHandler<object>(PerviousButtonCommandExcute,
             exceptionHandler: LogUnhandledException)
            .ObservesCanExecute(() => IsNotNavigating);

            AnswerCheckedCommand = new BaseCommandHandler<object>(IsCheckedChange,
            exceptionHandler: LogUnhandledException)
           .ObservesCanExecute(() => IsNotNavigating);

            BackCommand = new BaseCommandHandler<object>(BackCommandExt,
            exceptionHandler: LogUnhandledException)
           .ObservesCanExecute(() => IsNotNavigating);
        }



        /// <summary>
        /// Used both as the back command and from the cancel popup's close handler. When the page
        /// came from a result page, it navigates to the speciality page with FromResultPage set
        /// instead of popping the stack.
        /// </summary>
        private async void BackCommandExt(object obj)
        {
            if (IsFromResultPage)
            {
                NavigationParameters navigationParameters = new NavigationParameters();
                navigationParameters.Add("FromResultPage", true);
                await NavigateToAsync("RiskAssessmentSpeciality", navigationParameters,true,true);
            }
            else
            {
                await GoBackAsync();
            }
        }

        /// <summary>
        /// Steps back one question, staying at 0 on the first. It always sets the label to Next,
        /// and only Next sets Submit again, on reaching the last question.
        /// </summary>
        private void PerviousButtonCommandExcute(object obj)
        {
            if (CurrentIndex != 0)
            {
                CurrentIndex -= 1;
            }
            NextText = Resource.Next;
        }

        /// <summary>
        /// Handles a tap on an answer of the current question; obj is the tapped AnswerUI, and a
        /// null argument is ignored. The tapped answer must belong to the current question, because
        /// it is looked up there by id.
        /// </summary>
        public void IsCheckedChange(object obj)
        {
            if (obj == null)
            {
                return;
            }
            var Parm = (AnswerUI)obj;
            // For radio questions the answer that is already checked is cleared first, so at most
            // one answer stays checked.
            if (QuestionList[CurrentIndex].IsRadio)
            {
                if (QuestionList[CurrentIndex].answers.Any(x => x.IsChecked))
                {
                    QuestionList[CurrentIndex].answers.FirstOrDefault(x => x.IsChecked).IsChecked = false;

                }
            }
            QuestionList[CurrentIndex].answers.FirstOrDefault(x => x.id == Parm.id).IsChecked = !Parm.IsChecked;
            // A required question becomes enabled only once at least one of its answers is
            // checked, while an optional one always stays enabled. Example: a required question
            // with nothing checked gives false, and checking one answer gives true.
            QuestionList[CurrentIndex].IsEnabled = !QuestionList[CurrentIndex].required ||
                QuestionList[CurrentIndex].answers.Any(x => x.IsChecked) && QuestionList[CurrentIndex].required;

        }

        private async Task NextButtonCommandExcute(object obj)
        {
            EventsHelper.TrackEvent("Questions_SubmitButton_Clicked");
            // Stores the current question's answers in the result list before the index moves.
            FinalQuestionListResult[CurrentIndex].answers = QuestionList[CurrentIndex].answers;
            // Example with three questions: from index 0 it moves to 1 and the label stays Next;
            // from 1 it moves to 2 and the label becomes Submit; at 2 the else branch submits.
            if (CurrentIndex != QuestionList.Count() - 1)
            {
                CurrentIndex += 1;
                // A question reached through Next is never the first one, so its Previous button
                // is shown.
                QuestionList[CurrentIndex].PerviousVisible = true;
                if (CurrentIndex == QuestionList.Count() - 1)
                {
                    NextText = Resource.Submit;
                }

                // Restores the answers stored for the question that is now current.
                QuestionList[CurrentIndex].answers = FinalQuestionListResult[CurrentIndex].answers;
            }
            else
            {
                NavigationParameters param1 = new NavigationParameters();
                param1.Add("RiskAssessment", RiskAssessmentModel);
                param1.Add("QuestionListWithAnswers", FinalQuestionListResult);
                // Guests go to Login with ReturnPage naming ToWhomPage and carry the same
                // parameters; other users go straight to ToWhomPage.
                if (CustomActions.Common.Cache.ApplicationProperties.IsGuest)
                {
                    param1.Add("ReturnPage", "ToWhomPage");
                    await NavigateToAsync("Login", param1, true, true);
                }
                else
                {
                    await NavigateToAsync("ToWhomPage", param1, true, true);
                }
            }
        }



        /// <summary>
        /// Loads and flattens the questions for one assessment id. It returns without doing
        /// anything when offline or when a load is already running, and IsBusy is cleared on both
        /// success and failure.
        /// </summary>
        private async Task GetQuestions(int RiskAssessmentId)
        {
            if (!CheckNetworkConnection())
            {
                return;
            }
            if (IsBusy) return;
            try
            {
                IsBusy = true;
                var Questions = await _riskAssessmentContext.GetRiskAssessmentQuestionsById(RiskAssessmentId, ApplicationProperties.Language,
                 AppConfiguration.RiskAppName, AppConfiguration.RiskAppVersion);
                RiskAssessmentModel = Mapper.Map<RiskQuestionsModelUI>(Questions);
                QuestionList = new ObservableCollection<QuestionUI>();
                foreach (var item in RiskAssessmentModel.sections)
                {
                    foreach (var question in item.questions)
                    {
                        // Optional questions start enabled; required ones wait for an answer
                        // through IsCheckedChange.
                        question.IsEnabled = !question.required;
                        QuestionList.Add(question);
                    }
                }
                if (QuestionList.Count() > 1)
                {
                    NextText = Resource.Next;
                }
                // Raises the change again because the items were added after the setter had
                // already notified with an empty collection.
                RaisePropertyChanged(nameof(QuestionList));
                // Built after flattening, so both lists have the same length and order, which
                // NextButtonCommandExcute relies on when it indexes both with CurrentIndex.
                FinalQuestionListResult = new ObservableCollection<QuestionUI>(QuestionList);
                IsBusy = false;
            }
            catch (Exception exception)
            {
                LogUnhandledException(exception);
                IsBusy = false;
            }
        }

        /// <summary>
        /// Asks for confirmation before leaving the assessment. Continue and a background tap only
        /// dismiss the popup. Cancel Assessment dismisses it, then leaves through BackCommandExt
        /// when the page came from a result page, or through the base back command otherwise.
        /// </summary>
        async Task ShowCancelPopup(object obj)
        {
            SucessMessagePopup sucessMessage = new SucessMessagePopup();
            sucessMessage.IsActionBtnVisible = true;
            sucessMessage.PopUpTitle = Resource.CancelAssessment;
            // The color and style keys must be defined in the application resources for these
            // lookups and casts to succeed.
            sucessMessage.PopUpTitleColor = (Color)Application.Current.Resources["CancelLabel"];
            sucessMessage.PopUpMsg = Resource.SureCancelRiskAssessment;
            sucessMessage.PopUpMsgColor = (Color)Application.Current.Resources["GreyLight"];
            sucessMessage.BookingBtnText = Resource.Continue;
            sucessMessage.CloseBtnText = Resource.CancelAssessment;
            sucessMessage.CloseBtnStyle = (Style)Application.Current.Resources["NewCancelbtnStyle"];
            sucessMessage.PopUpBookingBtnCommand = new Command(async () =>
            {
                await PopupNavigation.Instance.PopAsync();
                EventsHelper.TrackEvent("CancelPopUp_CountinueButton_Clicked");
            });
            sucessMessage.PopUpCloseBtnCommand = new Command(async () =>
            {
                await PopupNavigation.Instance.PopAsync();
                EventsHelper.TrackEvent("CancelPopUp_CancelButton_Clicked");
                if (IsFromResultPage)
                {
                    BackCommandExt(null);
                }
                else
                {
                    BackBtnCommand.Execute(null);
                }
            });

            sucessMessage.BackgroundClickedCommand = new Command(async () =>
            {
                await PopupNavigation.Instance.PopAsync();
            });

            EventsHelper.TrackEvent("Titlebar_CancelButton _Clicked");

            await PopupNavigation.Instance.PushAsync(
                sucessMessage);
        }

        /// <summary>
        /// Loads questions only when the parameters carry RiskAssessmentId; for FromResultPage only
        /// the key's presence counts, not its value. The method is async void, so failures are
        /// caught and logged here.
        /// </summary>
        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                if (parameters != null && parameters.ContainsKey("RiskAssessmentId"))
                {
                    if(parameters.ContainsKey("FromResultPage"))
                    {
                        IsFromResultPage = true;
                    }
                    var riskAssessmentId = parameters.GetValue<int>("RiskAssessmentId");
                    await GetQuestions(riskAssessmentId);
                }
            }
            catch (Exception e)
            {
                LogUnhandledException(e);
            }


        }
        #endregion
    }
}
