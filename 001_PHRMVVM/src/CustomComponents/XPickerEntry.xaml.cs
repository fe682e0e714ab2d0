/*
 * Defines a composite StackLayout control that pairs a Picker with an Entry and holds bindable
 * properties for the label, hints, entry settings, state message and picker settings, so one
 * element can be bound from a page or view model. The inner controls come from the XAML half of
 * this partial class and exist once the constructor's InitializeComponent call has run. Entry and
 * picker events are re-raised through public EventHandler events that pass the inner control, not
 * this layout, as sender. When the entry loses focus, the unfocus event is raised first and then
 * CompletedCommand, if one is bound, runs with the entry's current text.
 */
using Prism.Commands;
using System;
using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class XPickerEntry : StackLayout
    {
        #region private elemnt

        /// <summary>
        /// Return the XAML-generated inner controls so callers can reach members that have no
        /// bindable property here.
        /// </summary>
        public Picker _InnerPicker { get { return _XPickerInput; } }
        public Entry _InnerEntry { get { return _XEntryInput; } }

        #endregion

        #region input properities

        public static readonly BindableProperty XPickerEntryLabelProperty =
            BindableProperty.Create(nameof(XPickerEntryLabel), typeof(string), typeof(XPickerEntry), string.Empty);

        public string XPickerEntryLabel
        {
            get { return (string)GetValue(XPickerEntryLabelProperty); }
            set { SetValue(XPickerEntryLabelProperty, value); }
        }

        #endregion

        #region hints

        public static readonly BindableProperty EntryPlaceholderProperty =
            BindableProperty.Create(nameof(EntryPlaceholder), typeof(string), typeof(XPickerEntry), string.Empty);

        public string EntryPlaceholder
        {
            get { return (string)GetValue(EntryPlaceholderProperty); }
            set { SetValue(EntryPlaceholderProperty, value); }
        }

        #endregion

        #region Entry input

        /// <summary>
        /// Registered TwoWay, so a binding on EntryText pushes what the user types back to the
        /// source without setting Mode in XAML.
        /// </summary>
        public static readonly BindableProperty EntryTextProperty =
           BindableProperty.Create(nameof(EntryText), typeof(string), typeof(XPickerEntry), string.Empty, BindingMode.TwoWay);

        public string EntryText
        {
            get { return (string)GetValue(EntryTextProperty); }
            set { SetValue(EntryTextProperty, value); }
        }
        public static readonly BindableProperty EntryKeyboardTypeProperty =
            BindableProperty.Create(nameof(EntryKeyboardType), typeof(Keyboard), typeof(XPickerEntry), Keyboard.Default);

        public Keyboard EntryKeyboardType
        {
            get { return (Keyboard)GetValue(EntryKeyboardTypeProperty); }
            set { SetValue(EntryKeyboardTypeProperty, value); }
        }

        /// <summary>
        /// Defaults to false, so text is shown unless a binding sets it.
        /// </summary>
        public static readonly BindableProperty EntryIsPasswordProperty =
           BindableProperty.Create(nameof(EntryIsPassword), typeof(bool), typeof(XPickerEntry), default(bool));

        public bool EntryIsPassword
        {
            get { return (bool)GetValue(EntryIsPasswordProperty); }
            set { SetValue(EntryIsPasswordProperty, value); }
        }

        /// <summary>
        /// Defaults to true so the entry starts editable; PickerIsEnabeled below follows the same
        /// default.
        /// </summary>
        public static readonly BindableProperty EntryIsEnabeledProperty =
           BindableProperty.Create(nameof(EntryIsEnabeled), typeof(bool), typeof(XPickerEntry), true);

        public bool EntryIsEnabeled
        {
            get { return (bool)GetValue(EntryIsEnabeledProperty); }
            set { SetValue(EntryIsEnabeledProperty, value); }
        }
        // show mode
        public static readonly BindableProperty EnableShowModeProperty =
          BindableProperty.Create(nameof(EnableShowMode), typeof(bool), typeof(XPickerEntry), default(bool));

        public bool EnableShowMode
        {
            get { return (bool)GetValue(EnableShowModeProperty); }
            set { SetValue(EnableShowModeProperty, value); }
        }

        //State
        public static readonly BindableProperty XPickerEntryStateMsgProperty =
            BindableProperty.Create(nameof(XPickerEntryStateMsg), typeof(string), typeof(XPickerEntry), string.Empty);

        public string XPickerEntryStateMsg
        {
            get { return (string)GetValue(XPickerEntryStateMsgProperty); }
            set { SetValue(XPickerEntryStateMsgProperty, value); }
        }
        /// <summary>
        /// A plain int defaulting to 4; nothing in this class checks its range or reacts when it
        /// changes.
        /// </summary>
        public static readonly BindableProperty XPickerEntryStateProperty =
          BindableProperty.Create(nameof(XPickerEntryState), typeof(int), typeof(XPickerEntry), 4);

        public int XPickerEntryState
        {
            get { return (int)GetValue(XPickerEntryStateProperty); }
            set { SetValue(XPickerEntryStateProperty, value); }
        }

        /// <summary>
        /// The bindable name is EntryMaxLength, taken from nameof on the property, and that name is
        /// what bindings and styles must use; it defaults to 150.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty =
            BindableProperty.Create(nameof(EntryMaxLength), typeof(int), typeof(XPickerEntry), 150);

        public int EntryMaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }


        // Completed command

        public static readonly BindableProperty CompletedCommandProperty =
            BindableProperty.Create(nameof(CompletedCommand), typeof(DelegateCommand<string>), typeof(XPickerEntry),
                propertyChanged: CompletedCommandChanged);

        private static void CompletedCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var xentry = bindable as XPickerEntry;
        }

        /// <summary>
        /// Typed as Prism's DelegateCommand&lt;string&gt;, so the bound command must be that type;
        /// it gets the entry's text as its parameter when the entry loses focus.
        /// </summary>
        public DelegateCommand<string> CompletedCommand
        {
            get { return (DelegateCommand<string>)GetValue(CompletedCommandProperty); }
            set { SetValue(CompletedCommandProperty, value); }
        }
        #endregion

        #region Events
        /// <summary>
        /// Declared as plain EventHandler, but the args passed along are TextChangedEventArgs, so a
        /// subscriber must cast e to read the old and new text.
        /// </summary>
        public event EventHandler EntryTextChanged;
        private void _XEntryInput_TextChanged(object sender, TextChangedEventArgs e)
        {
            EntryTextChanged?.Invoke(sender, e);
        }

        public event EventHandler EntryTextUnFocused;
        /// <summary>
        /// Subscribers of EntryTextUnFocused run before the command, so for example if the user
        /// types "120" and leaves the field, the event fires and then CompletedCommand executes
        /// with "120".
        /// </summary>
        private void _XEntryInput_Unfocused(object sender, FocusEventArgs e)
        {
            EntryTextUnFocused?.Invoke(sender, e);
            Entry c = sender as Entry;
            CompletedCommand?.Execute(c.Text);
        }
        public event EventHandler EntryTextFocused;
        /// <summary>
        /// Forwards the entry's focus event; e is a FocusEventArgs passed as EventArgs.
        /// </summary>
        private void _XEntryInput_Focused(object sender, FocusEventArgs e)
            {
                EntryTextFocused?.Invoke(sender, e);
            }
            public event EventHandler EntryTextCompleted;
            /// <summary>
            /// Only re-raises the entry's Completed event; the bound CompletedCommand is run from
            /// the unfocus handler, not from here.
            /// </summary>
            private void _XEntryInput_Completed(object sender, EventArgs e)
            {
                EntryTextCompleted?.Invoke(sender, e);
            }
        #endregion end events

        #region Picker
        // PickerTitle (Placeholder)
        public static readonly BindableProperty PickerTitleProperty =
          BindableProperty.Create(nameof(PickerTitle), typeof(string), typeof(XPickerEntry), string.Empty);

        public string PickerTitle
        {
            get { return (string)GetValue(PickerTitleProperty); }
            set { SetValue(PickerTitleProperty, value); }
        }


        // picker color
        public static readonly BindableProperty PickerColorProperty =
            BindableProperty.Create(nameof(PickerColor), typeof(Color), typeof(XPickerEntry), Color.FromHex("#3b3b3b"));

        /// <summary>
        /// Defaults to the hex color given in the Create call when no value is set.
        /// </summary>
        public Color PickerColor
        {
            get { return (Color)GetValue(PickerColorProperty); }
            set { SetValue(PickerColorProperty, value); }
        }

        // itemsource
        public static BindableProperty PickerItemsSourceProperty =
            BindableProperty.Create(nameof(PickerItemsSource), typeof(IEnumerable), typeof(XPickerEntry), null, BindingMode.TwoWay);

        /// <summary>
        /// Registered TwoWay with a null default, so nothing is listed until a collection is bound;
        /// the items are any IEnumerable, not a typed list.
        /// </summary>
        public IEnumerable PickerItemsSource
        {
            get { return (IEnumerable)GetValue(PickerItemsSourceProperty); }
            set { SetValue(PickerItemsSourceProperty, value); }
        }


        // selected index
        public static readonly BindableProperty PickerSelectedIndexProperty =
            BindableProperty.Create(nameof(PickerSelectedIndex), typeof(int), typeof(XPickerEntry));

        /// <summary>
        /// No default value is passed to Create, so the start value is whatever the int property
        /// system supplies rather than one set here.
        /// </summary>
        public int PickerSelectedIndex
        {
            get { return (int)GetValue(PickerSelectedIndexProperty); }
            set { SetValue(PickerSelectedIndexProperty, value); }
        }

        // selected Item
        public static readonly BindableProperty PickerSelectedItemProperty =
            BindableProperty.Create(nameof(PickerSelectedItem), typeof(object), typeof(XPickerEntry));

        /// <summary>
        /// Typed as object, so a bound source gets the selected element back untyped and must cast
        /// it.
        /// </summary>
        public object PickerSelectedItem
        {
            get { return (object)GetValue(PickerSelectedItemProperty); }
            set { SetValue(PickerSelectedItemProperty, value); }
        }

        // PickerIsEnabeled
        public static readonly BindableProperty PickerIsEnabeledProperty =
           BindableProperty.Create(nameof(PickerIsEnabeled), typeof(bool), typeof(XPickerEntry), true);

        public bool PickerIsEnabeled
        {
            get { return (bool)GetValue(PickerIsEnabeledProperty); }
            set { SetValue(PickerIsEnabeledProperty, value); }
        }




        #endregion

        #region Events
        public event EventHandler PickerSelectedIndexChanged;
        /// <summary>
        /// Re-raises the picker's loss of focus through PickerUnFocused, with the inner Picker as
        /// sender.
        /// </summary>
        private void _XPickerInput_Unfocused(object sender, FocusEventArgs e)
        {
            PickerUnFocused?.Invoke(sender, e);
        }
        public event EventHandler PickerUnFocused;
        /// <summary>
        /// Re-raises the picker's focus through PickerFocused, with the inner Picker as sender.
        /// </summary>
        private void _XPickerInput_Focused(object sender, FocusEventArgs e)
        {
            PickerFocused?.Invoke(sender, e);
        }
        public event EventHandler PickerFocused;
        /// <summary>
        /// Re-raises the inner picker's SelectedIndexChanged through PickerSelectedIndexChanged
        /// with the picker as sender, so a handler can read the new index from that Picker.
        /// </summary>
        private void _XPickerInput_SelectedIndexChanged(object sender, EventArgs e)
        {
            PickerSelectedIndexChanged?.Invoke(sender, e);
        }
        #endregion end events

        public XPickerEntry()
        {
            // Builds the XAML tree and assigns _XPickerInput and _XEntryInput, which _InnerPicker
            // and _InnerEntry return.
            InitializeComponent();



        }
    }
}
