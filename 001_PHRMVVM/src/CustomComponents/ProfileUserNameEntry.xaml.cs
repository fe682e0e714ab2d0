/*
 * Text input built from an inner Entry and a border view, with bindable properties for the text,
 * placeholder, keyboard, return key, password mode, length limit and state message. The inner
 * Entry's events are re-raised as the control's own events. Focus shows the border. Losing focus
 * hides it, sets EnableShowMode to true when EntryText holds text and false when it is empty, and
 * then runs CompletedCommand with the typed text. A tap clears EnableShowMode and moves focus back
 * into the Entry unless StopFocus is set, so the control alternates between a show mode after
 * editing and an edit mode on tap.
 */
using Prism.Commands;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileUserNameEntry : StackLayout
    {
        /// <summary>
        /// These events pass the inner Entry as sender, along with its original event arguments,
        /// not this control.
        /// </summary>
        public event EventHandler EntryTextChanged;
        public event EventHandler EntryTextUnFocused;
        public event EventHandler EntryTextFocused;
        public event EventHandler EntryTextCompleted;
        #region [ Properties ]
        /// <summary>
        /// Direct access to the inner Entry, for callers that need members not exposed as
        /// properties here.
        /// </summary>
        public Entry _InnerInput => _XEntryInput;
        public static readonly BindableProperty EntryPlaceholderProperty =
            BindableProperty.Create(nameof(EntryPlaceholder), typeof(string), typeof(ProfileUserNameEntry), string.Empty);

        public string EntryPlaceholder
        {
            get { return (string)GetValue(EntryPlaceholderProperty); }
            set { SetValue(EntryPlaceholderProperty, value); }
        }

        public static readonly BindableProperty EntryAlignmentProperty =
            BindableProperty.Create(nameof(EntryAlignment), typeof(TextAlignment), typeof(ProfileUserNameEntry), TextAlignment.Start);

        public TextAlignment EntryAlignment
        {
            get { return (TextAlignment)GetValue(EntryAlignmentProperty); }
            set { SetValue(EntryAlignmentProperty, value); }
        }

        public static readonly BindableProperty EntryIsOptionalProperty =
            BindableProperty.Create(nameof(EntryIsOptional), typeof(bool), typeof(ProfileUserNameEntry), false);
        public bool EntryIsOptional
        {
            get { return (bool)GetValue(EntryIsOptionalProperty); }
            set { SetValue(EntryIsOptionalProperty, value); }
        }

        /// <summary>
        /// Virtual hook that shows the border with a fixed light fill. Subclasses can override it
        /// to style the border differently.
        /// </summary>
        protected virtual void setBoxViewVisibilty()
        {
            _XEntryBorder.IsVisible = true;
            _XEntryBorder.BackgroundColor = Color.FromHex("e6eef6");
        }

        /// <summary>
        /// Two-way, so text typed in the inner Entry can flow back to a bound view model. The
        /// unfocus handler reads this value to choose EnableShowMode.
        /// </summary>
        public static readonly BindableProperty EntryTextProperty =
            BindableProperty.Create(nameof(EntryText), typeof(string), typeof(ProfileUserNameEntry), string.Empty, BindingMode.TwoWay, null, EntryTextPropertyChanged);

        private static void EntryTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {

        }

        public string EntryText
        {
            get => (string)GetValue(EntryTextProperty);
            set => SetValue(EntryTextProperty, value);
        }

        public static readonly BindableProperty EntryKeyboardTypeProperty =
            BindableProperty.Create(nameof(EntryKeyboardType), typeof(Keyboard), typeof(ProfileUserNameEntry), Keyboard.Default);

        public Keyboard EntryKeyboardType
        {
            get => (Keyboard)GetValue(EntryKeyboardTypeProperty);
            set => SetValue(EntryKeyboardTypeProperty, value);
        }

        public static readonly BindableProperty EntryReturnTypeProperty =
            BindableProperty.Create(nameof(EntryReturnType), typeof(ReturnType), typeof(ProfileUserNameEntry), ReturnType.Done);

        public ReturnType EntryReturnType
        {
            get => (ReturnType)GetValue(EntryReturnTypeProperty);
            set => SetValue(EntryReturnTypeProperty, value);
        }

        public static readonly BindableProperty EntryIsPasswordProperty =
            BindableProperty.Create(nameof(EntryIsPassword), typeof(bool), typeof(ProfileUserNameEntry), false);

        public bool EntryIsPassword
        {
            get => (bool)GetValue(EntryIsPasswordProperty);
            set => SetValue(EntryIsPasswordProperty, value);
        }

        public static readonly BindableProperty EntryIsEnabeledProperty =
            BindableProperty.Create(nameof(EntryIsEnabeled), typeof(bool), typeof(ProfileUserNameEntry), true);

        public bool EntryIsEnabeled
        {
            get => (bool)GetValue(EntryIsEnabeledProperty);
            set => SetValue(EntryIsEnabeledProperty, value);
        }


        public static readonly BindableProperty EnableShowModeProperty =
            BindableProperty.Create(nameof(EnableShowMode), typeof(bool), typeof(ProfileUserNameEntry), false);


        public bool EnableShowMode
        {
            get => (bool)GetValue(EnableShowModeProperty);
            set => SetValue(EnableShowModeProperty, value);
        }

        public static readonly BindableProperty EntryStateMsgProperty =
            BindableProperty.Create(nameof(EntryStateMsg), typeof(string), typeof(ProfileUserNameEntry), string.Empty);

        public string EntryStateMsg
        {
            get => (string)GetValue(EntryStateMsgProperty);
            set => SetValue(EntryStateMsgProperty, value);
        }

        public static readonly BindableProperty EntryStateProperty =
            BindableProperty.Create(nameof(EntryState), typeof(int), typeof(ProfileUserNameEntry), 4);

        public int EntryState
        {
            get => (int)GetValue(EntryStateProperty);
            set => SetValue(EntryStateProperty, value);
        }

        /// <summary>
        /// Registered under the name EntryMaxLength, so bindings and XAML use that name even though
        /// the field is MaxLengthProperty. The default limit is 150.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty =
          BindableProperty.Create(nameof(EntryMaxLength), typeof(int), typeof(ProfileUserNameEntry), 150);

        public int EntryMaxLength
        {
            get => (int)GetValue(MaxLengthProperty);
            set => SetValue(MaxLengthProperty, value);
        }

        /// <summary>
        /// Runs when the inner Entry loses focus, not on the Completed event, and receives the
        /// Entry's current text.
        /// </summary>
        public static readonly BindableProperty CompletedCommandProperty = BindableProperty.Create(nameof(CompletedCommand), typeof(DelegateCommand<string>), typeof(ProfileUserNameEntry), null);
        public DelegateCommand<string> CompletedCommand
        {
            get => (DelegateCommand<string>)GetValue(CompletedCommandProperty);
            set => SetValue(CompletedCommandProperty, value);
        }


        /// <summary>
        /// When true, taps leave the mode and the focus unchanged.
        /// </summary>
        public static readonly BindableProperty StopFocusProperty = BindableProperty.Create(nameof(StopFocus), typeof(bool), typeof(ProfileUserNameEntry), false);
        public bool StopFocus
        {
            get => (bool)GetValue(StopFocusProperty);
            set => SetValue(StopFocusProperty, value);
        }

        #endregion
        public ProfileUserNameEntry()
        {
            InitializeComponent();


        }

        private void _XEntryInput_TextChanged(object sender, TextChangedEventArgs e)
        {
            EntryTextChanged?.Invoke(sender, e);
        }
        /// <summary>
        /// The event is raised before the border is hidden and the mode is updated, so handlers
        /// still see the pre-unfocus state of both.
        /// </summary>
        private void _XEntryInput_Unfocused(object sender, FocusEventArgs e)
        {
            EntryTextUnFocused?.Invoke(sender, e);
            _XEntryBorder.IsVisible = false;
            // Example: EntryText "abc" sets EnableShowMode to true, while null or "" sets it to
            // false, so an empty field does not switch to show mode.
            if (string.IsNullOrEmpty(this.EntryText?.ToString()))
            {
                EnableShowMode = false;
            }
            else
            {
                EnableShowMode = true;
            }
            // The command gets the inner Entry's Text rather than EntryText. The cast relies on
            // this handler being attached to an Entry.
            var entry = sender as Entry;
            this.CompletedCommand?.Execute(entry.Text);
        }

        private void _XEntryInput_Focused(object sender, FocusEventArgs e)
        {
            // The border is shown before handlers run, so they see it visible.
            _XEntryBorder.IsVisible = true;
            EntryTextFocused?.Invoke(sender, e);
        }

        /// <summary>
        /// Only re-raises the event; CompletedCommand runs on unfocus instead.
        /// </summary>
        private void _XEntryInput_Completed(object sender, EventArgs e)
        {
            EntryTextCompleted?.Invoke(sender, e);
        }
        /// <summary>
        /// Public so it can be wired to a gesture in XAML. Clearing EnableShowMode before focusing
        /// switches the control back to editing.
        /// </summary>
        public void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (!StopFocus)
            {
                this.EnableShowMode = false;
                _XEntryInput.Focus();
            }
        }
    }
}
