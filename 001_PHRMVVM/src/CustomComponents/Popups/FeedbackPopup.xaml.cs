/*
 * A pop-up page that asks the user for feedback. It shows a list of answers as radio-button rows,
 * a free-text reason, a problem date and a hospital field, and it decides when the submit button
 * is enabled. The host fills its bindable properties: messages, answer lists and commands. Both
 * answer-list properties feed the same layout, so the one set last decides which rows are shown.
 * Submit state is held in IsSubmitBtnEnabled and is recomputed by the ReasonText and
 * SelectedHospital change callbacks, which pick their rules by comparing PopupMsg with two
 * resource strings.
 */
using CustomActions.Common;
using CustomActions.Common.Cache;
using Cache = CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Models.Rating;
using PHR_MVVM.ViewModels.GalteRiaTabbedPage;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents.Popups
{
    using static PHR_MVVM.Theme.XConfig;
    using static PHR_MVVM.Theme.XFonts;


    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedbackPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        #region Variabales
        GalteRiaMainPageViewModel vm = null;
        bool isSubmitBtnEnabled;
        bool isSadEmotionVisible;
        #region set Methods
        public int AppointmentId { get; set; }
        /// <summary>
        /// A plain property backed by a field rather than a BindableProperty. It raises
        /// OnPropertyChanged so that XAML bound to the popup sees each change. Only the ReasonText
        /// and SelectedHospital callbacks set it in this class.
        /// </summary>
        public bool IsSubmitBtnEnabled
        {
            set
            {
                isSubmitBtnEnabled = value;
                OnPropertyChanged();
            }
            get
            {
                return isSubmitBtnEnabled;
            }
        }
        /// <summary>
        /// Change-notifying flag like IsSubmitBtnEnabled. Nothing in this class sets it, so its
        /// value comes entirely from outside.
        /// </summary>
        public bool IsSadEmotionVisible
        {
            set
            {
                isSadEmotionVisible = value;
                OnPropertyChanged();
            }
            get
            {
                return isSadEmotionVisible;
            }
        }
        #endregion
        #endregion
        #region Constructor
        public FeedbackPopup()
        {
            // The item template is attached once here. The rows only appear when one of the
            // answer-list callbacks later sets Anwser_list's items source.
            InitializeComponent();
            #region Init feedback page
            BindableLayout.SetItemTemplate(Anwser_list, new DataTemplate(CreateAnswerItem));
        }
        #endregion
        #endregion

        #region Public Properties

        #region IsComplain
        public bool IsComplain
        {
            get { return (bool)GetValue(IsComplainProperty); }
            set { SetValue(IsComplainProperty, value); }
        }
        /// <summary>
        /// Default false. When true, the SorryFacedProblem rules also require a SelectedHospital
        /// before submit is enabled.
        /// </summary>
        public static readonly BindableProperty IsComplainProperty = BindableProperty.Create("IsComplain", typeof(bool), typeof(FeedbackPopup), false, BindingMode.TwoWay, null);
        #endregion

        #region ComplainAnswersList
        public List<ComplainAnswerClass> ComplainAnswersList
        {
            get { return (List<ComplainAnswerClass>)GetValue(ComplainAnswersListProperty); }
            set { SetValue(ComplainAnswersListProperty, value); }
        }
        public static readonly BindableProperty ComplainAnswersListProperty =
        BindableProperty.Create("ComplainAnswersList", typeof(List<ComplainAnswerClass>), typeof(FeedbackPopup),
            null, BindingMode.TwoWay, null, OnComplainAnswersListPropertyChanged);

        static void OnComplainAnswersListPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The comparison is by reference: assigning the same list instance again does not
            // rebind, and assigning null leaves the previous rows in place.
            if (newValue != oldValue && newValue != null)
            {
                BindableLayout.SetItemsSource(((FeedbackPopup)bindable).Anwser_list, ((List<ComplainAnswerClass>)newValue));
            }
        }
        #endregion

        #region AnswersList
        public List<DidnotAttandClass> AnswersList
        {
            get { return (List<DidnotAttandClass>)GetValue(AnswersListProperty); }
            set { SetValue(AnswersListProperty, value); }
        }
        /// <summary>
        /// The change callback does not run for the default value, so the empty default list is not
        /// pushed to Anwser_list until a list is assigned.
        /// </summary>
        public static readonly BindableProperty AnswersListProperty =
        BindableProperty.Create("AnswersList", typeof(List<DidnotAttandClass>), typeof(FeedbackPopup),
            new List<DidnotAttandClass>(), BindingMode.TwoWay, null, OnAnswersListPropertyChanged);

        static void OnAnswersListPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != oldValue && newValue != null)
            {
                // Shares Anwser_list with ComplainAnswersList, so the rows show whichever of the
                // two lists was assigned most recently.
                BindableLayout.SetItemsSource(((FeedbackPopup)bindable).Anwser_list, ((List<DidnotAttandClass>)newValue));
            }
        }
        #endregion

        #region PopupMsg
        public string PopupMsg
        {
            get { return (string)GetValue(PopupMsgProperty); }
            set { SetValue(PopupMsgProperty, value); }
        }
        public static readonly BindableProperty PopupMsgProperty =
        BindableProperty.Create("PopupMsg", typeof(string), typeof(FeedbackPopup),
            string.Empty, BindingMode.TwoWay, null);
        #endregion

        #region PopupAnswersTitle
        public string PopupAnswersTitle
        {
            get { return (string)GetValue(PopupAnswersTitleProperty); }
            set { SetValue(PopupAnswersTitleProperty, value); }
        }
        public static readonly BindableProperty PopupAnswersTitleProperty =
        BindableProperty.Create("PopupAnswersTitle", typeof(string), typeof(FeedbackPopup),
            string.Empty, BindingMode.TwoWay, null);
        #endregion

        #region ReasonTextTitle
        public string ReasonTextTitle
        {
            get { return (string)GetValue(ReasonTextTitleProperty); }
            set { SetValue(ReasonTextTitleProperty, value); }
        }
        public static readonly BindableProperty ReasonTextTitleProperty =
        BindableProperty.Create("ReasonTextTitle", typeof(string), typeof(FeedbackPopup),
            string.Empty, BindingMode.TwoWay, null);
        #endregion

        #region ReasonTextError
        public string ReasonTextError
        {
            get { return (string)GetValue(ReasonTextErrorProperty); }
            set { SetValue(ReasonTextErrorProperty, value); }
        }
        public static readonly BindableProperty ReasonTextErrorProperty =
        BindableProperty.Create("ReasonTextError", typeof(string), typeof(FeedbackPopup),
            string.Empty, BindingMode.TwoWay, null);
        #endregion

        #region ReasonTextPlaceholder
        public string ReasonTextPlaceholder
        {
            get { return (string)GetValue(ReasonTextPlaceholderProperty); }
            set { SetValue(ReasonTextPlaceholderProperty, value); }
        }
        public static readonly BindableProperty ReasonTextPlaceholderProperty =
        BindableProperty.Create("ReasonTextPlaceholder", typeof(string), typeof(FeedbackPopup),
            string.Empty, BindingMode.TwoWay, null);
        #endregion

        #region ReasonText
        public string ReasonText
        {
            get { return (string)GetValue(ReasonTextProperty); }
            set { SetValue(ReasonTextProperty, value); }
        }
        public static readonly BindableProperty ReasonTextProperty =
        BindableProperty.Create("ReasonText", typeof(string), typeof(FeedbackPopup),
            string.Empty, BindingMode.TwoWay, null, ReasonTextPropertyChanged);

        /// <summary>
        /// Runs only when the text actually changes to a non-null value. If PopupMsg matches
        /// neither resource string, submit state is left untouched.
        /// </summary>
        static void ReasonTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != oldValue && newValue != null)
            {
                FeedbackPopup popup = bindable as FeedbackPopup;
                if (popup.PopupMsg == Resource.SorryMissedAppointment)
                {
                    // For a missed appointment, text is required only when the "Other" answer is
                    // checked. With "Other" unchecked, any text change enables submit.
                    var otherSelected = popup.AnswersList.FirstOrDefault(u => u.Id == DidnotAttandReason.Other).IsChecked;
                    if (otherSelected)
                    {
                        // IsNullOrWhiteSpace already covers the empty string, so "   " and "" both
                        // disable submit while "x" enables it.
                        if (string.IsNullOrWhiteSpace(newValue.ToString()) || newValue.ToString().Length <= 0)
                        {
                            popup.IsSubmitBtnEnabled = false;
                        }
                        else
                        {
                            popup.IsSubmitBtnEnabled = true;
                        }
                    }
                    else
                    {
                        popup.IsSubmitBtnEnabled = true;
                    }
                }
                else if (popup.PopupMsg == Resource.SorryFacedProblem)
                {
                    // Text must be non-blank and at least 3 characters. For example, "ab" sets
                    // HasError and disables submit, while "abc" clears the error and moves on to
                    // the hospital check.
                    popup.ReasonTextInput.HasError = !(!string.IsNullOrWhiteSpace(newValue.ToString()) && newValue.ToString().Length >= 3);
                    if (popup.ReasonTextInput.HasError)
                    {
                        popup.IsSubmitBtnEnabled = false;
                    }
                    else
                    {
                        // A complaint also needs a hospital: with IsComplain true and
                        // SelectedHospital null, valid text still leaves submit disabled.
                        if (popup.IsComplain && popup.SelectedHospital == null)
                        {
                            popup.IsSubmitBtnEnabled = false;
                        }
                        else
                        {
                            popup.IsSubmitBtnEnabled = true;
                        }
                    }
                }
            }
        }
        #endregion

        #region SelectedHospital
        public string SelectedHospital
        {
            get { return (string)GetValue(SelectedHospitalProperty); }
            set { SetValue(SelectedHospitalProperty, value); }
        }
        public static readonly BindableProperty SelectedHospitalProperty =
        BindableProperty.Create("SelectedHospital", typeof(string), typeof(FeedbackPopup),
            null, BindingMode.TwoWay, null, OnSelectedHospitalPropertyChanged);

        /// <summary>
        /// Fires on every hospital change, including a change back to null. Without valid text it
        /// leaves the submit state to the ReasonText rules.
        /// </summary>
        static void OnSelectedHospitalPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // With valid complaint text already entered, the hospital decides whether submit is enabled.
            FeedbackPopup popup = (FeedbackPopup)bindable;
            if (popup.PopupMsg == Resource.SorryFacedProblem && !string.IsNullOrWhiteSpace(popup.ReasonText) && popup.ReasonText.Length >= 3)
            {
                // For example, with ReasonText "pain" and IsComplain true, clearing the hospital
                // disables submit and choosing one enables it. If IsComplain is false, submit is
                // enabled whatever the hospital.
                popup.IsSubmitBtnEnabled = !(popup.IsComplain && newValue == null);
            }
        }
        #endregion

        #region ProblemDate
        public string ProblemDate
        {
            get { return (string)GetValue(ProblemDateProperty); }
            set { SetValue(ProblemDateProperty, value); }
        }

        /// <summary>
        /// The default is computed once, when the type's static fields are initialized. Every popup
        /// therefore starts with the date from that moment, not from when it was opened.
        /// </summary>
        public static readonly BindableProperty ProblemDateProperty =
        BindableProperty.Create("ProblemDate", typeof(string), typeof(FeedbackPopup),
DateHelper.ConvertDateToString(DateTime.Now), BindingMode.TwoWay, null);
        #endregion
        #region ProblemStartDate
        /// <summary>
        /// Holds the picker's DateTime. ProblemDateSelected turns it into the ProblemDate string
        /// shown to the user.
        /// </summary>
        public DateTime ProblemStartDate
        {
            get { return (DateTime)GetValue(ProblemStartDateProperty); }
            set { SetValue(ProblemStartDateProperty, value); }
        }
        public static readonly BindableProperty ProblemStartDateProperty =
        BindableProperty.Create("ProblemStartDate", typeof(DateTime), typeof(FeedbackPopup),
            null, BindingMode.TwoWay, null);


        #endregion

        #region MinimumProblemDate
        public DateTime MinimumProblemDate
        {
            get { return (DateTime)GetValue(MinimumProblemDateProperty); }
            set { SetValue(MinimumProblemDateProperty, value); }
        }
        public static readonly BindableProperty MinimumProblemDateProperty =
        BindableProperty.Create("MinimumProblemDate", typeof(DateTime), typeof(FeedbackPopup),
            null, BindingMode.TwoWay, null);

        #endregion

        #region SubmitAnswerCommand
        /// <summary>
        /// Supplied by the host; this class never executes it.
        /// </summary>
        public Prism.Commands.DelegateCommand<object> SubmitAnswerCommand
        {
            get { return (Prism.Commands.DelegateCommand<object>)GetValue(SubmitAnswerCommandProperty); }
            set { SetValue(SubmitAnswerCommandProperty, value); }
        }
        public static readonly BindableProperty SubmitAnswerCommandProperty =
        BindableProperty.Create("SubmitAnswerCommand", typeof(Prism.Commands.DelegateCommand<object>), typeof(FeedbackPopup),
            null, BindingMode.TwoWay, null);
        #endregion

        #region AnswerSelectedChangedCommand
        public Prism.Commands.DelegateCommand<object> AnswerSelectedChangedCommand
        {
            get { return (Prism.Commands.DelegateCommand<object>)GetValue(AnswerSelectedChangedCommandProperty); }
            set { SetValue(AnswerSelectedChangedCommandProperty, value); }
        }
        public static readonly BindableProperty AnswerSelectedChangedCommandProperty =
        BindableProperty.Create("AnswerSelectedChangedCommand", typeof(Prism.Commands.DelegateCommand<object>), typeof(FeedbackPopup),
            null, BindingMode.TwoWay, null);
        #endregion

        #region OpenHospitalListCommand
        /// <summary>
        /// Executed by SelectHospital_Focused with a null parameter.
        /// </summary>
        public Prism.Commands.DelegateCommand<object> OpenHospitalListCommand
        {
            get { return (Prism.Commands.DelegateCommand<object>)GetValue(OpenHospitalListCommandProperty); }
            set { SetValue(OpenHospitalListCommandProperty, value); }
        }
        public static readonly BindableProperty OpenHospitalListCommandProperty =
        BindableProperty.Create("OpenHospitalListCommand", typeof(Prism.Commands.DelegateCommand<object>), typeof(FeedbackPopup),
            null, BindingMode.TwoWay, null);
        #endregion

        #endregion

        #region Private Methods

        #region CreateAnswerItem
        /// <summary>
        /// Builds one answer row. The item's binding context must expose Name and IsChecked, since
        /// both bindings below use those paths.
        /// </summary>
        View CreateAnswerItem()
        {
            var radioButton = new SfRadioButton
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 30
            };
            radioButton.SetValue(ToggleButton.PaddingProperty, new Thickness(0));
            radioButton.SetValue(ToggleButton.BorderWidthProperty, 2d);
            // Checked and unchecked colours both bind to the same theme colour on the shared
            // XConfig instance, so the ring colour follows theme changes.
            radioButton.SetBinding(ToggleButton.CheckedColorProperty, new Binding("App_Dark_Main", source: Theme.XConfig.Instasnce));
            radioButton.SetValue(ToggleButton.ControlSizeProperty, 20d);
            radioButton.SetBinding(ToggleButton.IsCheckedProperty, "IsChecked");
            radioButton.SetBinding(ToggleButton.UncheckedColorProperty, new Binding("App_Dark_Main", source: Theme.XConfig.Instasnce));

            var answerLabel = new Label
            {
                FontSize = 14,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            answerLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: Theme.XFonts.Instasnce));
            answerLabel.SetBinding(Label.TextProperty, "Name");

            var answerStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 6
            };
            Grid.SetRow(answerStack, 0);
            answerStack.Children.Add(radioButton);
            answerStack.Children.Add(answerLabel);

            // An empty, full-size layout in the same grid row as the answer stack. Because it is
            // added to the grid later it sits on top and receives the taps for the whole row.
            var tapStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(tapStack, 0);
            var tapGesture = new TapGestureRecognizer();
            // The command is bound with RootPage as its source, because the row's own binding
            // context is the answer object and does not hold the command.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AnswerSelectedChangedCommand", source: RootPage));
            // Passes the tapped answer object itself as the command parameter.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            tapStack.GestureRecognizers.Add(tapGesture);

            var answerGrid = new Grid
            {
                HeightRequest = 30
            };
            answerGrid.Children.Add(answerStack);
            answerGrid.Children.Add(tapStack);
            return answerGrid;
        }
        #endregion

        #region ReasonEntryFocused
        /// <summary>
        /// Scrolls the main scroll view so the end of Mainstack is visible, without animation. The
        /// returned task is not awaited, so the handler returns at once.
        /// </summary>
        void ReasonEntryFocused(object sender, TextChangedEventArgs e)
        {
            MainScroll.ScrollToAsync(Mainstack, ScrollToPosition.End, false);
        }
        #endregion

        #region ReasonEntry_TextChanged
        void ReasonEntry_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            // The placeholder is cleared only for Arabic on iOS, and nothing in this class
            // restores it, so it stays empty after the first text change.
            if (Cache.ApplicationProperties.Language == "ar" && Device.RuntimePlatform == "iOS")
            {
                ReasonEntry.Placeholder = "";
            }
        }
        #endregion
        #region ProblemDate_Focused
        /// <summary>
        /// Redirects focus to the date picker; in Xamarin.Forms, focusing a DatePicker opens its
        /// selection dialog.
        /// </summary>
        void ProblemDate_Focused(object sender, FocusEventArgs e)
        {
            ProblemDatePicker.Focus();

        }
        #endregion

        #region TapOnProblemStartDate
        /// <summary>
        /// Tapping the start-date area opens the same picker dialog as focusing the date field.
        /// </summary>
        void TapOnProblemStartDate(System.Object sender, System.EventArgs e)
        {
            ProblemDatePicker.Focus();
        }
        #endregion

        #region SelectHospital_Focused
        /// <summary>
        /// Focusing the hospital field runs the host's command instead of allowing typed input.
        /// </summary>
        void SelectHospital_Focused(object sender, FocusEventArgs e)
        {
            OpenHospitalListCommand.Execute(null);
        }

        #endregion

        #region ProblemDateSelected
        void ProblemDateSelected(object sender, DateChangedEventArgs e)
        {
            // Reads ProblemStartDate rather than e.NewDate, so the displayed string follows
            // whatever that property holds when the event fires.
            ProblemDate = DateHelper.ConvertDateToString(ProblemStartDate);
        }
        #endregion
        #region ScrollView_Scrolled
        void ScrollView_Scrolled(System.Object sender, Xamarin.Forms.ScrolledEventArgs e)
        {

        }
        #endregion

        #endregion
    }
}
