/*
 * Wraps a borderless date picker in a StackLayout and exposes its settings as bindable properties.
 * Dates flow in through DatePickerValue, whose change callback writes the date part into the inner
 * picker. They flow out when the user picks: the selection handler first runs DateSelectedCommand
 * with the picked date when it can execute, then raises DatePickerDateSelected. Focus and unfocus
 * of the inner picker are re-raised as this control's own events, and a tap on the recognizer
 * focuses the inner picker.
 */
using Prism.Commands;
using PHR_MVVM.CustomControls;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class XDatePicker : StackLayout
    {
        #region Handlers
        #region Event Handlers Declaration
        /// <summary>
        /// Raised with the inner picker as sender and its original event arguments, not with this
        /// control.
        /// </summary>
        public event EventHandler DatePickerUnFocused;
        public event EventHandler DatePickerFocused;
        public event EventHandler DatePickerDateSelected;
        #endregion

        #region Date Picker Event Handlers
        /// <summary>
        /// Each relay handler drops calls with a null sender or args, so subscribers never receive
        /// nulls from these handlers.
        /// </summary>
        private void _XDatePickerInput_Unfocused(object sender, FocusEventArgs e)
        {
            if (sender == null || e == null)
                return;

            DatePickerUnFocused?.Invoke(sender, e);
        }

        private void _XDatePickerInput_Focused(object sender, FocusEventArgs e)
        {
            if (sender == null || e == null)
                return;

            DatePickerFocused?.Invoke(sender, e);
        }

        /// <summary>
        /// The sender is cast directly to BorderlessDatePicker, so this handler works only when
        /// wired to that picker type; a sender of another type throws InvalidCastException.
        /// </summary>
        private void _XDatePickerInput_DateSelected(object sender, DateChangedEventArgs e)
        {
            if (sender == null || e == null)
                return;

            var _dateTimePickerInput = ((BorderlessDatePicker)sender);
            // With no command bound, or when CanExecute returns false for the picked date, only
            // the event below fires.
            if (DateSelectedCommand != null)
            {
                var _SelectedDate = _dateTimePickerInput.Date;
                if (DateSelectedCommand.CanExecute(_dateTimePickerInput.Date))
                {
                    DateSelectedCommand.Execute(_dateTimePickerInput.Date);
                }
            }

            // Raised after the command in every case that passes the null guard, so handlers see
            // any state the command changed.
            DatePickerDateSelected?.Invoke(sender, e);
        }
        #endregion
        #endregion

        #region Commands

        #region DatePickerFormat
        /// <summary>
        /// The default pattern shows day and month without leading zeros and a four-digit year;
        /// like the value and the date limits, it binds two-way.
        /// </summary>
        public static readonly BindableProperty DatePickerFormatProperty = BindableProperty.Create(
          propertyName: "DatePickerFormat",
          returnType: typeof(string),
          declaringType: typeof(XDatePicker),
          defaultValue: "d/M/yyyy",
          defaultBindingMode: BindingMode.TwoWay);

        public string DatePickerFormat
        {
            get => (string)GetValue(DatePickerFormatProperty);
            set => SetValue(DatePickerFormatProperty, value);
        }
        #endregion
        #region DatePickerPlaceholder
        /// <summary>
        /// Placeholder and label default to empty text and bind one way, from the source into the
        /// control.
        /// </summary>
        public static readonly BindableProperty DatePickerPlaceholderProperty = BindableProperty.Create(
          propertyName: "DatePickerPlaceholder",
          returnType: typeof(string),
          declaringType: typeof(XDatePicker),
          defaultValue: string.Empty,
          defaultBindingMode: BindingMode.OneWay);

        public string DatePickerPlaceholder
        {
            get => (string)GetValue(DatePickerPlaceholderProperty);
            set => SetValue(DatePickerPlaceholderProperty, value);
        }
        #endregion

        #region DatePickerLabel
        public static readonly BindableProperty DatePickerLabelProperty = BindableProperty.Create(
          propertyName: "DatePickerLabel",
          returnType: typeof(string),
          declaringType: typeof(XDatePicker),
          defaultValue: string.Empty,
          defaultBindingMode: BindingMode.OneWay);

        public string DatePickerLabel
        {
            get => (string)GetValue(DatePickerLabelProperty);
            set => SetValue(DatePickerLabelProperty, value);
        }
        #endregion

        #region DatePickerValue
        /// <summary>
        /// DateTime.Now is read once, when the static field is created, so every instance shares
        /// that moment as its default. The change callback does not run for the default, so the
        /// inner picker keeps its own initial date until a value is set.
        /// </summary>
        public static readonly BindableProperty DatePickerValueProperty = BindableProperty.Create(
          propertyName: "DatePickerValue",
          returnType: typeof(DateTime),
          declaringType: typeof(XDatePicker),
          defaultValue: DateTime.Now,
          defaultBindingMode: BindingMode.TwoWay,
          propertyChanged: DatePickerValuePropertyChanged);

        /// <summary>
        /// Copies only the date part into the inner picker: a value at 14:30 arrives there as
        /// midnight of the same day. It reaches the picker through _InnerInput, so it relies on
        /// InitializeComponent having run.
        /// </summary>
        private static void DatePickerValuePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable == null || newValue == null)
                return;

            var instance = bindable as XDatePicker;
            var newDate = (DateTime)newValue;
            var formattedSchedaleStartDate1 = newDate;
            instance._InnerInput.Date = formattedSchedaleStartDate1.Date;
        }

        public DateTime DatePickerValue
        {
            get => (DateTime)GetValue(DatePickerValueProperty);
            set => SetValue(DatePickerValueProperty, value);
        }

        #endregion

        #region DatePickerMaximumDate
        /// <summary>
        /// As with the value default, now plus 100 years is fixed once, when the type initializes,
        /// and the minimum below likewise uses minus 100 years.
        /// </summary>
        public static readonly BindableProperty DatePickerMaximumDateProperty = BindableProperty.Create(
          propertyName: "DatePickerMaximumDate",
          returnType: typeof(DateTime),
          declaringType: typeof(XDatePicker),
          defaultValue: DateTime.Now.AddYears(100),
          defaultBindingMode: BindingMode.TwoWay);

        public DateTime DatePickerMaximumDate
        {
            get => (DateTime)GetValue(DatePickerMaximumDateProperty);
            set => SetValue(DatePickerMaximumDateProperty, value);
        }
        #endregion

        #region DatePickerMinimumDate
        public static readonly BindableProperty DatePickerMinimumDateProperty = BindableProperty.Create(
          propertyName: "DatePickerMinimumDate",
          returnType: typeof(DateTime),
          declaringType: typeof(XDatePicker),
          defaultValue: DateTime.Now.AddYears(-100),
          defaultBindingMode: BindingMode.TwoWay);

        public DateTime DatePickerMinimumDate
        {
            get => (DateTime)GetValue(DatePickerMinimumDateProperty);
            set => SetValue(DatePickerMinimumDateProperty, value);
        }
        #endregion

        #region DatePickerIsEnabeled
        /// <summary>
        /// Defaults to enabled; one-way, so the control never writes it back.
        /// </summary>
        public static readonly BindableProperty DatePickerIsEnabeledProperty = BindableProperty.Create(
          propertyName: "DatePickerIsEnabeled",
          returnType: typeof(bool),
          declaringType: typeof(XDatePicker),
          defaultValue: true,
          defaultBindingMode: BindingMode.OneWay);

        public bool DatePickerIsEnabeled
        {
            get => (bool)GetValue(DatePickerIsEnabeledProperty);
            set => SetValue(DatePickerIsEnabeledProperty, value);
        }
        #endregion

        #region EnableShowMode
        public static readonly BindableProperty EnableShowModeProperty = BindableProperty.Create(
          propertyName: "EnableShowMode",
          returnType: typeof(bool),
          declaringType: typeof(XDatePicker),
          defaultValue: false,
          defaultBindingMode: BindingMode.OneWay);

        public bool EnableShowMode
        {
            get => (bool)GetValue(EnableShowModeProperty);
            set => SetValue(EnableShowModeProperty, value);
        }
        #endregion

        #region DatePickerSelectWithDone
        public static readonly BindableProperty DatePickerSelectWithDoneProperty = BindableProperty.Create(
          propertyName: "DatePickerSelectWithDone",
          returnType: typeof(bool),
          declaringType: typeof(XDatePicker),
          defaultValue: false,
          defaultBindingMode: BindingMode.OneWay);

        public bool DatePickerSelectWithDone
        {
            get => (bool)GetValue(DatePickerSelectWithDoneProperty);
            set => SetValue(DatePickerSelectWithDoneProperty, value);
        }
        #endregion

        #region SelectedDateCommand
        /// <summary>
        /// A bound command must be a Prism DelegateCommand&lt;object&gt;; the selection handler
        /// passes it the picked DateTime boxed as object.
        /// </summary>
        public static readonly BindableProperty DateSelectedCommandProperty = BindableProperty.Create(
          propertyName: "DateSelectedCommand",
          returnType: typeof(DelegateCommand<object>),
          declaringType: typeof(XDatePicker),
          defaultValue: null,
          defaultBindingMode: BindingMode.OneWay);

        public DelegateCommand<object> DateSelectedCommand
        {
            get => (DelegateCommand<object>)GetValue(DateSelectedCommandProperty);
            set => SetValue(DateSelectedCommandProperty, value);
        }
        #endregion
        #endregion

        #region Properties
        #region InnerBorlerlessDatePicker
        /// <summary>
        /// Exposes the XAML-named picker as a plain DatePicker; the value callback and the tap
        /// handler both reach it through here.
        /// </summary>
        public DatePicker _InnerInput
        {
            get
            {
                return this._XDatePickerInput;
            }
        }
        #endregion
        #region Statable Error Message
        public static readonly BindableProperty DatePickerStateMsgProperty = BindableProperty.Create(
          propertyName: "DatePickerStateMsg",
          returnType: typeof(string),
          declaringType: typeof(XDatePicker),
          defaultValue: string.Empty,
          defaultBindingMode: BindingMode.OneWay);

        public string DatePickerStateMsg
        {
            get => (string)GetValue(DatePickerStateMsgProperty);
            set => SetValue(DatePickerStateMsgProperty, value);
        }
        #endregion
        #region DatePickerState
        /// <summary>
        /// Plain integer, default 4; this class's code stores it without checking its range.
        /// </summary>
        public static readonly BindableProperty DatePickerStateProperty = BindableProperty.Create(
          propertyName: "DatePickerState",
          returnType: typeof(int),
          declaringType: typeof(XDatePicker),
          defaultValue: 4,
          defaultBindingMode: BindingMode.OneWay);

        public int DatePickerState
        {
            get => (int)GetValue(DatePickerStateProperty);
            set => SetValue(DatePickerStateProperty, value);
        }
        #endregion
        #endregion
        #region Recognizers
        /// <summary>
        /// Focusing the inner picker lets a tap on the surrounding layout start date entry; the
        /// guard returns if the picker is absent.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (_InnerInput == null)
                return;

            _InnerInput.Focus();
        }
        #endregion
        /// <summary>
        /// InitializeComponent creates the inner picker, so DatePickerValue changes after
        /// construction have a picker to write into.
        /// </summary>
        public XDatePicker()
        {
            InitializeComponent();
        }
    }
}
