/*
 * A composite input control that wraps an inner Entry together with a display view, a border and a
 * state message row, and exposes their settings as bindable properties. Property-changed callbacks
 * copy EntryText and EntryPlaceholder into the display view. Other callbacks show or hide the
 * state row based on EntryStateMsg and MsgIsVisible. The inner Entry's focus, unfocus, completion
 * and text-change events are raised again as this control's own events, and on unfocus
 * CompletedCommand runs with the entered text. When EnableShowMode is set, focus and taps bring in
 * the editable Entry and border, losing focus swaps the display view back, and a tap handler
 * toggles password masking and its eye icon.
 */
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.CustomControls;
using Prism.Commands;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class XEntry : StackLayout
    {
        /// <summary>
        /// Exposes the inner Entry _XEntryInput so callers can reach it directly; the handlers
        /// below use both names for the same object.
        /// </summary>
        public Entry _InnerInput => _XEntryInput;

        #region Custom Properties

        #region Enable Side Entry
        public static readonly BindableProperty IsSideEntryProperty = BindableProperty.Create(
                  propertyName: "IsSideEntry",
                  returnType: typeof(bool),
                  declaringType: typeof(XEntry),
                  defaultValue: false,
                  defaultBindingMode: BindingMode.OneWay);
        public bool IsSideEntry
        {
            get { return (bool)GetValue(IsSideEntryProperty); }
            set { SetValue(IsSideEntryProperty, value); }
        }
        #endregion

        #region Entry Label
        public static readonly BindableProperty EntryLabelProperty = BindableProperty.Create(
                          propertyName: "EntryLabel",
                          returnType: typeof(string),
                          declaringType: typeof(XEntry),
                          defaultValue: string.Empty,
                          defaultBindingMode: BindingMode.OneWay);
        public string EntryLabel
        {
            get { return (string)GetValue(EntryLabelProperty); }
            set { SetValue(EntryLabelProperty, value); }
        }
        #endregion

        #region Entry Placeholder
        /// <summary>
        /// Raised from the inner Entry's TextChanged with that Entry as sender and its
        /// TextChangedEventArgs passed through unchanged.
        /// </summary>
        public event EventHandler EntryTextChanged;
        /// <summary>
        /// Two-way by default; every change goes through the callback below, which may copy the
        /// value into the display view.
        /// </summary>
        public static readonly BindableProperty EntryPlaceholderProperty =
          BindableProperty.Create("EntryPlaceholder",
              typeof(string),
              typeof(XEntry),
              string.Empty,
              BindingMode.TwoWay,
              propertyChanged: EntryPlaceholderPropertyChanged);
        /// <summary>
        /// Copies the new placeholder into _XEntryShow only while EntryText is null or empty, so
        /// text the user has entered is never replaced by the placeholder. A null new value leaves
        /// the display untouched. The as cast assumes bindable is an XEntry.
        /// </summary>
        private static void EntryPlaceholderPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var current = bindable as XEntry;
            if (newValue != null)
            {
                if (string.IsNullOrEmpty(current.EntryText)
               && string.IsNullOrWhiteSpace(current.EntryText))
                {
                    current._XEntryShow.Text = newValue.ToString();
                }
            }
        }
        public string EntryPlaceholder
        {
            get { return (string)GetValue(EntryPlaceholderProperty); }
            set { SetValue(EntryPlaceholderProperty, value); }
        }
        #endregion

        #region Entry Alignment
        public static readonly BindableProperty EntryAlignmentProperty = BindableProperty.Create(
                        propertyName: "EntryAlignment",
                        returnType: typeof(TextAlignment),
                        declaringType: typeof(XEntry),
                        defaultValue: TextAlignment.Start,
                        defaultBindingMode: BindingMode.OneWay);
        public TextAlignment EntryAlignment
        {
            get { return (TextAlignment)GetValue(EntryAlignmentProperty); }
            set { SetValue(EntryAlignmentProperty, value); }
        }
        #endregion

        #region Enable Entry Optional
        public static readonly BindableProperty EntryIsOptionalProperty = BindableProperty.Create(
                       propertyName: "EntryIsOptional",
                       returnType: typeof(bool),
                       declaringType: typeof(XEntry),
                       defaultValue: false,
                       defaultBindingMode: BindingMode.OneWay);
        public bool EntryIsOptional
        {
            get { return (bool)GetValue(EntryIsOptionalProperty); }
            set { SetValue(EntryIsOptionalProperty, value); }
        }
        #endregion

        #region Entry Text
        /// <summary>
        /// Empty by default and two-way, so text typed into the control can flow back to the bound
        /// source.
        /// </summary>
        public static readonly BindableProperty EntryTextProperty =
         BindableProperty.Create("EntryText",
             typeof(string),
             typeof(XEntry),
             string.Empty,
             BindingMode.TwoWay,
             propertyChanged: EntrytextPropertyChanged);
        /// <summary>
        /// Mirrors new text into _XEntryShow. EntryText is read back from the property, which
        /// already holds newValue when this callback runs. A null or "" value shows Resource.Empty
        /// instead. Any other value updates the display only when EntryText is not whitespace. For
        /// example, "  " is not "" but is whitespace, so the display keeps its previous text.
        /// </summary>
        private static void EntrytextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var current = bindable as XEntry;
            if (newValue != null && (newValue != null ? newValue.ToString() : null) != "")
            {
                if (!(string.IsNullOrEmpty(current.EntryText)
              || string.IsNullOrWhiteSpace(current.EntryText)))
                {
                    current._XEntryShow.Text = newValue.ToString();
                }
            }
            else
            {
                // Resource.Empty comes from the translation resources, so cleared text shows that
                // string rather than the placeholder.
                current._XEntryShow.Text = Resource.Empty;
            }
        }
        public string EntryText
        {
            get { return (string)GetValue(EntryTextProperty); }
            set { SetValue(EntryTextProperty, value); }
        }
        #endregion

        #region Entry Keyboard Type
        public static readonly BindableProperty EntryKeyboardTypeProperty = BindableProperty.Create(
                      propertyName: "EntryKeyboardType",
                      returnType: typeof(Keyboard),
                      declaringType: typeof(XEntry),
                      defaultValue: Keyboard.Text,
                      defaultBindingMode: BindingMode.OneWay);
        public Keyboard EntryKeyboardType
        {
            get { return (Keyboard)GetValue(EntryKeyboardTypeProperty); }
            set { SetValue(EntryKeyboardTypeProperty, value); }
        }
        #endregion

        #region Entry Return Type
        public static readonly BindableProperty EntryReturnTypeProperty = BindableProperty.Create(
                          propertyName: "EntryReturnType",
                          returnType: typeof(ReturnType),
                          declaringType: typeof(XEntry),
                          defaultValue: ReturnType.Done,
                          defaultBindingMode: BindingMode.OneWay);
        public ReturnType EntryReturnType
        {
            get { return (ReturnType)GetValue(EntryReturnTypeProperty); }
            set { SetValue(EntryReturnTypeProperty, value); }
        }
        #endregion

        #region Entry Is Password
        public static readonly BindableProperty EntryIsPasswordProperty = BindableProperty.Create(
                          propertyName: "EntryIsPassword",
                          returnType: typeof(bool),
                          declaringType: typeof(XEntry),
                          defaultValue: false,
                          defaultBindingMode: BindingMode.OneWay);
        public bool EntryIsPassword
        {
            get { return (bool)GetValue(EntryIsPasswordProperty); }
            set { SetValue(EntryIsPasswordProperty, value); }
        }
        #endregion

        #region Entry State.
        public static readonly BindableProperty EntryIsEnabeledProperty = BindableProperty.Create(
                          propertyName: "EntryIsEnabeled",
                          returnType: typeof(bool),
                          declaringType: typeof(XEntry),
                          defaultValue: true,
                          defaultBindingMode: BindingMode.OneWay);
        public bool EntryIsEnabeled
        {
            get { return (bool)GetValue(EntryIsEnabeledProperty); }
            set { SetValue(EntryIsEnabeledProperty, value); }
        }
        #endregion

        #region Show Behavior
        /// <summary>
        /// When true, the inner Entry and its border are visible only while editing, and
        /// _XEntryShow takes their place otherwise; see the focus, unfocus and tap handlers.
        /// </summary>
        public static readonly BindableProperty EnableShowModeProperty = BindableProperty.Create(
                          propertyName: "EnableShowMode",
                          returnType: typeof(bool),
                          declaringType: typeof(XEntry),
                          defaultValue: false,
                          defaultBindingMode: BindingMode.OneWay);
        public bool EnableShowMode
        {
            get { return (bool)GetValue(EnableShowModeProperty); }
            set { SetValue(EnableShowModeProperty, value); }
        }
        #endregion

        #region Entry State Msg
        public static readonly BindableProperty EntryStateMsgProperty =
          BindableProperty.Create("EntryStateMsg",
              typeof(string),
              typeof(XEntry),
              string.Empty,
              BindingMode.TwoWay,
              propertyChanged: EntryStateMsgPropertyChanged);

        /// <summary>
        /// The state row is shown only when the message has non-whitespace text and MsgIsVisible is
        /// true. Any other combination hides it, so clearing the message always hides the row.
        /// </summary>
        private static void EntryStateMsgPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var current = bindable as XEntry;
            if (!string.IsNullOrWhiteSpace(newValue?.ToString()) && current.MsgIsVisible)
            {
                current._XEntryState.IsVisible = true;
            }
            else
            {
                current._XEntryState.IsVisible = false;
            }
        }
        public string EntryStateMsg
        {
            get { return (string)GetValue(EntryStateMsgProperty); }
            set { SetValue(EntryStateMsgProperty, value); }
        }

        /// <summary>
        /// Integer state code, two-way by default, with a default of 4.
        /// </summary>
        public static readonly BindableProperty EntryStateProperty =
          BindableProperty.Create("EntryState",
              typeof(int),
              typeof(XEntry),
              defaultValue: 4,
              defaultBindingMode: BindingMode.TwoWay);
        public int EntryState
        {
            get { return (int)GetValue(EntryStateProperty); }
            set { SetValue(EntryStateProperty, value); }
        }
        #endregion

        #region Max Length Troperty
        /// <summary>
        /// Registered under the name "EntryMaxLength", matching the CLR property rather than the
        /// field, so XAML and bindings refer to EntryMaxLength. The default is 150.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty =
         BindableProperty.Create("EntryMaxLength",
             typeof(int),
             typeof(XEntry),
             150,
             defaultBindingMode: BindingMode.OneWay);

        public int EntryMaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }
        #endregion

        #region Msg Visible
        public static readonly BindableProperty MsgIsVisibleProperty = BindableProperty.Create(
            propertyName: "MsgIsVisible",
            returnType: typeof(bool),
            declaringType: typeof(XEntry),
            defaultValue: true,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: MsgIsVisiblePropertyChanged);
        /// <summary>
        /// A false value hides the state row. A true value shows the row only if EntryStateMsg
        /// already holds non-whitespace text; with an empty message the row keeps whatever
        /// visibility it had. Values that are not bool are ignored.
        /// </summary>
        private static void MsgIsVisiblePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var current = bindable as XEntry;
            if (newValue != null && newValue is bool)
            {
                if (!(bool)newValue)
                {
                    current._XEntryState.IsVisible = false;
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(current.EntryStateMsg) && (bool)newValue)
                    {
                        current._XEntryState.IsVisible = true;
                    }
                }
            }
        }
        public bool MsgIsVisible
        {
            get { return (bool)GetValue(MsgIsVisibleProperty); }
            set { SetValue(MsgIsVisibleProperty, value); }
        }
        #endregion

        #endregion

        #region Commands

        #region CompletedCommand
        /// <summary>
        /// Typed as DelegateCommand&lt;string&gt;, so a bound command must accept the entered text
        /// as a string. It runs when the inner Entry loses focus, not on its Completed event.
        /// </summary>
        public static readonly BindableProperty CompletedCommandProperty = BindableProperty.Create(
                          propertyName: "CompletedCommand",
                          returnType: typeof(DelegateCommand<string>),
                          declaringType: typeof(XEntry),
                          defaultValue: null,
                          defaultBindingMode: BindingMode.OneWay,
                          propertyChanged: CompletedCommandChanged);
        private static void CompletedCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            XEntry xEntry = (XEntry)bindable;
        }
        public DelegateCommand<string> CompletedCommand
        {
            get { return (DelegateCommand<string>)GetValue(CompletedCommandProperty); }
            set { SetValue(CompletedCommandProperty, value); }
        }
        #endregion

        #endregion

        #region Handle Events
        /// <summary>
        /// These re-raise the inner Entry's events; the sender is that Entry, not the XEntry.
        /// </summary>
        public event EventHandler EntryTextUnFocused;
        public event EventHandler EntryTextFocused;
        public event EventHandler EntryTextCompleted;
        #endregion

        /// <summary>
        /// InitializeComponent creates the child views (_XEntryInput, _XEntryShow, _XEntryState and
        /// the rest) that the callbacks and handlers dereference.
        /// </summary>
        public XEntry()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Re-checks the state row when the binding context changes. The row stays visible only if
        /// it was already visible and its message label still has non-whitespace text. This step
        /// can hide the row but never reveals a hidden one.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (!string.IsNullOrWhiteSpace(_XEntryState_Msg.Text) && _XEntryState.IsVisible)
            {
                _XEntryState.IsVisible = true;
            }
            else
            {
                _XEntryState.IsVisible = false;
            }
        }
        #region Events
        /// <summary>
        /// Passes the inner Entry's sender and arguments straight through to subscribers.
        /// </summary>
        private void _XEntryInput_TextChanged(object sender, TextChangedEventArgs e)
        {
            EntryTextChanged?.Invoke(sender, e);
        }
        /// <summary>
        /// In show mode, hides the editor and border and brings back the display view when focus
        /// leaves.
        /// </summary>
        private void _XEntryInput_Unfocused(object sender, FocusEventArgs e)
        {
            if (EnableShowMode)
            {
                _XEntryInput.IsVisible = false;
                _XEntryBorder.IsVisible = false;
                _XEntryShow.IsVisible = true;
            }
            // Disabling and then re-enabling the inner Entry leaves it enabled after every
            // unfocus.
            _InnerInput.IsEnabled = false;
            _InnerInput.IsEnabled = true;
            // Subscribers to EntryTextUnFocused run before CompletedCommand. The command receives
            // the Text of the Entry that raised the event, read through an as cast, as it was when
            // focus left. A null command is skipped.
            EntryTextUnFocused?.Invoke(sender, e);
            Entry current = (sender as Entry);
            CompletedCommand?.Execute(current.Text);
        }
        /// <summary>
        /// Runs when the inner Entry gains focus. It re-applies password masking where needed and,
        /// in show mode, brings the editor back.
        /// </summary>
        private void _XEntryInput_Focused(object sender, FocusEventArgs e)
        {
            // On Android with EntryIsPassword set, IsPassword ends up true after the three writes.
            // Passing through false makes each write a real change, so the value is sent to the
            // platform view even if it was already true. This also re-masks text that
            // ShowPasswordEvent had revealed.
            if (Device.RuntimePlatform == Device.Android && EntryIsPassword)
            {
                _XEntryInput.IsPassword = true;
                _XEntryInput.IsPassword = false;
                _XEntryInput.IsPassword = true;
            }
            if (EnableShowMode)
            {
                _XEntryInput.IsVisible = true;
                _XEntryBorder.IsVisible = true;
                _XEntryShow.IsVisible = false;
            }
            EntryTextFocused?.Invoke(sender, e);
        }
        /// <summary>
        /// Only forwards Completed; CompletedCommand is not executed here but in the unfocus
        /// handler.
        /// </summary>
        private void _XEntryInput_Completed(object sender, EventArgs e)
        {
            EntryTextCompleted?.Invoke(sender, e);
        }
        /// <summary>
        /// Focuses the inner Entry first and then, in show mode, swaps the editor in. If focusing
        /// succeeds, the Focused handler performs the same swap.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            _InnerInput.Focus();
            if (EnableShowMode)
            {
                _XEntryInput.IsVisible = true;
                _XEntryBorder.IsVisible = true;
                _XEntryShow.IsVisible = false;
            }
        }
        /// <summary>
        /// Expects the sender to be a StackLayout whose first child is the eye Image. Toggles
        /// masking on the inner Entry directly, without changing EntryIsPassword. Revealed text
        /// shows eye_off.png and masked text shows eye_on.png.
        /// </summary>
        private void ShowPasswordEvent(object sender, EventArgs e)
        {
            Image icon = ((sender as StackLayout).Children[0] as Image);
            if (_XEntryInput.IsPassword)
            {
                _XEntryInput.IsPassword = false;
                icon.Source = "eye_off.png";
            }

            else
            {
                _XEntryInput.IsPassword = true;
                icon.Source = "eye_on.png";
            }
        }
        #endregion
    }
}
