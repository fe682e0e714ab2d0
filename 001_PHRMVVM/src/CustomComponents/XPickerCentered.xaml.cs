/*
 * Wraps an inner centered picker in a StackLayout and exposes its settings as bindable properties,
 * so pages and view models can bind to it from XAML. Most properties only store values through
 * GetValue and SetValue, but two change callbacks push the display-member path onto the inner
 * picker as its ItemDisplayBinding. The focus, unfocus and tap handlers raise the control's own
 * events. When EnableShowMode is on, they also swap between the editable container with its border
 * and the read-only _XPickerShow text. A selection change copies the chosen item's text into
 * _XPickerShow and re-raises PickerSelectedIndexChanged. On unfocus, a pending-change flag decides
 * whether SelectedChangedCommand runs.
 */
using PHR_MVVM.CustomControls;
using Prism.Commands;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class XPickerCentered : StackLayout
    {
        /// <summary>
        /// Pending-change flag read by the unfocus handler; when it is true the command runs once
        /// and the flag is cleared, so a single change cannot trigger the command on later unfocus
        /// events.
        /// </summary>
        bool IsSelectedItemChanged;

        public static readonly BindableProperty PickerLabelProperty = BindableProperty.Create(nameof(PickerLabel), typeof(string), typeof(XPickerCentered), defaultValue: string.Empty);
        /// <summary>
        /// The change callback turns this property path into an ItemDisplayBinding on the inner
        /// picker, so items show that member instead of their ToString text.
        /// </summary>
        public static readonly BindableProperty PickerItemDisplayBindingAttrProperty = BindableProperty.Create(nameof(PickerItemDisplayBindingAttr), typeof(string), typeof(XPickerCentered), defaultValue: string.Empty, propertyChanged: PickerItemDisplayBindingAttrChenged);
        public static readonly BindableProperty PickerTitleProperty = BindableProperty.Create(nameof(PickerTitle), typeof(string), typeof(XPickerCentered));
        public static readonly BindableProperty PickerColorProperty = BindableProperty.Create(nameof(PickerColor), typeof(Color), typeof(XPickerCentered), defaultValue: Color.FromHex("#3b3b3b"), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty PickerTitleColorProperty = BindableProperty.Create(nameof(PickerTitleColor), typeof(Color), typeof(XPickerCentered), defaultValue: Color.FromHex("#3b3b3b"), defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// Its change callback reapplies the display binding, so a path set before or after the
        /// items arrive still takes effect on the new list.
        /// </summary>
        public static BindableProperty PickerItemsSourceProperty = BindableProperty.Create(nameof(PickerItemsSource), typeof(System.Collections.IEnumerable), typeof(XPickerCentered), defaultBindingMode: BindingMode.TwoWay, propertyChanged: PickerItemsSourceChenged);
        public static readonly BindableProperty PickerSelectedIndexProperty = BindableProperty.Create(nameof(PickerSelectedIndex), typeof(int), typeof(XPickerCentered), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty PickerSelectedItemProperty = BindableProperty.Create(nameof(PickerSelectedItem), typeof(object), typeof(XPickerCentered), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty PickerIsEnabeledProperty = BindableProperty.Create(nameof(PickerIsEnabeled), typeof(bool), typeof(XPickerCentered), defaultValue: true);
        public static readonly BindableProperty EnableShowModeProperty = BindableProperty.Create(nameof(EnableShowMode), typeof(bool), typeof(XPickerCentered), defaultValue: false);

        public static readonly BindableProperty PickerStateMsgProperty = BindableProperty.Create(nameof(PickerStateMsg), typeof(string), typeof(XPickerCentered), defaultValue: string.Empty);
        /// <summary>
        /// The default state is 4 unless a binding sets another value.
        /// </summary>
        public static readonly BindableProperty PickerStateProperty = BindableProperty.Create(nameof(PickerState), typeof(int), typeof(XPickerCentered), defaultValue: 4);

        public static readonly BindableProperty SelectedChangedCommandProperty = BindableProperty.Create(nameof(SelectedChangedCommand), typeof(DelegateCommand<object>), typeof(XPickerCentered));
        /// <summary>
        /// Passed unchanged to SelectedChangedCommand.Execute when the picker loses focus after a
        /// pending change.
        /// </summary>
        public static readonly BindableProperty SelectedChangedCommandParameterProperty = BindableProperty.Create(nameof(SelectedChangedCommandParameter), typeof(object), typeof(XPickerCentered), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);

        public event EventHandler PickerSelectedIndexChanged;
        public event EventHandler PickerUnFocused;
        public event EventHandler PickerFocused;

        /// <summary>
        /// Gives outside code and the tap handler access to the inner picker, for example to call
        /// Focus on it.
        /// </summary>
        public Picker _InnerInput => _XPickerInputCentered;

        public string PickerLabel
        {
            get { return (string)GetValue(PickerLabelProperty); }
            set { SetValue(PickerLabelProperty, value); }
        }

        /// <summary>
        /// Runs after the new value is stored, so reading Self.PickerItemDisplayBindingAttr inside
        /// gives the same string as newValue.
        /// </summary>
        static void PickerItemDisplayBindingAttrChenged(BindableObject bindable, object oldValue, object newValue)
        {
            XPickerCentered Self = bindable as XPickerCentered;

            // Only a non-blank path replaces the binding; setting the property to whitespace
            // leaves any earlier ItemDisplayBinding in place rather than clearing it.
            if (!string.IsNullOrWhiteSpace(newValue.ToString()))
            {
                // For example, a path of "Name" gives Binding("Name"), and each item in the list
                // is shown by its Name property.
                Self._XPickerInputCentered.ItemDisplayBinding = new Binding(Self.PickerItemDisplayBindingAttr);
            }
        }

        /// <summary>
        /// ItemDisplayBinding in list
        /// </summary>
        public string PickerItemDisplayBindingAttr
        {
            get { return (string)GetValue(PickerItemDisplayBindingAttrProperty); }
            set { SetValue(PickerItemDisplayBindingAttrProperty, value); }
        }

        /// <summary>
        /// picker title
        /// </summary>
        public string PickerTitle
        {
            get { return (string)GetValue(PickerTitleProperty); }
            set { SetValue(PickerTitleProperty, value); }
        }

        /// <summary>
        /// الون البيكر
        /// </summary>
        public Color PickerColor
        {
            get { return (Color)GetValue(PickerColorProperty); }
            set { SetValue(PickerColorProperty, value); }
        }

        /// <summary>
        /// لون عنوان البيكر
        /// </summary>
        public Color PickerTitleColor
        {
            get { return (Color)GetValue(PickerTitleColorProperty); }
            set { SetValue(PickerTitleColorProperty, value); }
        }

        /// <summary>
        /// Mirrors the display-attribute callback so the order of setting the two properties does
        /// not matter: whichever is set last, a non-blank path ends up applied.
        /// </summary>
        static void PickerItemsSourceChenged(BindableObject bindable, object oldValue, object newValue)
        {
            XPickerCentered Self = bindable as XPickerCentered;

            // A blank path skips the assignment and keeps the picker's current ItemDisplayBinding.
            if (!string.IsNullOrWhiteSpace(Self.PickerItemDisplayBindingAttr))
            {
                Self._XPickerInputCentered.ItemDisplayBinding = new Binding(Self.PickerItemDisplayBindingAttr);
            }
        }
        public System.Collections.IEnumerable PickerItemsSource
        {
            get { return (System.Collections.IEnumerable)GetValue(PickerItemsSourceProperty); }
            set { SetValue(PickerItemsSourceProperty, value); }
        }

        /// <summary>
        /// قيمة العنصر
        /// </summary>
        public int PickerSelectedIndex
        {
            get { return (int)GetValue(PickerSelectedIndexProperty); }
            set { SetValue(PickerSelectedIndexProperty, value); }
        }

        /// <summary>
        /// قيمة العنصر
        /// </summary>
        public object PickerSelectedItem
        {
            get { return (object)GetValue(PickerSelectedItemProperty); }
            set { SetValue(PickerSelectedItemProperty, value); }
        }

        /// <summary>
        /// Picker is Enables
        /// </summary>
        public bool PickerIsEnabeled
        {
            get { return (bool)GetValue(PickerIsEnabeledProperty); }
            set { SetValue(PickerIsEnabeledProperty, value); }
        }

        /// <summary>
        /// Enables show mode
        /// </summary>
        public bool EnableShowMode
        {
            get { return (bool)GetValue(EnableShowModeProperty); }
            set { SetValue(EnableShowModeProperty, value); }
        }

        /// <summary>
        /// PickerState Msg
        /// خطأ او نجاح
        /// </summary>
        public string PickerStateMsg
        {
            get { return (string)GetValue(PickerStateMsgProperty); }
            set { SetValue(PickerStateMsgProperty, value); }
        }

        /// <summary>
        /// حالة التنبيه
        /// خطأ او نجاح
        /// </summary>
        public int PickerState
        {
            get { return (int)GetValue(PickerStateProperty); }
            set { SetValue(PickerStateProperty, value); }
        }

        /// <summary>
        /// الأمر عند تغيير العنصر
        /// </summary>
        public DelegateCommand<object> SelectedChangedCommand
        {
            get { return (DelegateCommand<object>)GetValue(SelectedChangedCommandProperty); }
            set { SetValue(SelectedChangedCommandProperty, value); }
        }

        /// <summary>
        /// باراميتر الأمر عند تغيير العنصر
        /// </summary>
        public object SelectedChangedCommandParameter
        {
            get { return (object)GetValue(SelectedChangedCommandParameterProperty); }
            set { SetValue(SelectedChangedCommandParameterProperty, value); }
        }

        /// <summary>
        /// Outside listeners get the inner picker's sender and focus arguments before the layout
        /// changes.
        /// </summary>
        void _XPickerInput_Unfocused(object sender, FocusEventArgs e)
        {
            PickerUnFocused?.Invoke(sender, e);
            // In show mode, leaving the picker hides the editor and its border and shows the
            // read-only text that the selection handler filled in.
            if (EnableShowMode)
            {
                _InputContainer.IsVisible = false;
                _XPickerBorder.IsVisible = false;
                _XPickerShow.IsVisible = true;
            }
            // The command runs here rather than on each selection, so scrolling through choices
            // does not execute it before the picker closes.
            if (IsSelectedItemChanged)
            {
                SelectedChangedCommand?.Execute(SelectedChangedCommandParameter);
                IsSelectedItemChanged = false;
            }
        }

        /// <summary>
        /// Reverses the unfocus layout: the editor and border become visible and the read-only text
        /// is hidden while the picker is active.
        /// </summary>
        void _XPickerInput_Focused(object sender, FocusEventArgs e)
        {
            PickerFocused?.Invoke(sender, e);
            if (EnableShowMode)
            {
                _InputContainer.IsVisible = true;
                _XPickerBorder.IsVisible = true;
                _XPickerShow.IsVisible = false;
            }
        }

        /// <summary>
        /// Tapping the read-only text reveals the editor first and then focuses the inner picker,
        /// so the picker is visible when it opens. The Focused handler then sets the same
        /// visibility again, which has no further effect.
        /// </summary>
        void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            if (EnableShowMode)
            {
                _InputContainer.IsVisible = true;
                _XPickerBorder.IsVisible = true;
                _XPickerShow.IsVisible = false;
            }
            _InnerInput.Focus();
        }

        /// <summary>
        /// Keeps the show-mode text in step with the selection as soon as it changes, before any
        /// unfocus.
        /// </summary>
        private void _XPickerInputCentered_SelectedIndexChanged(object sender, EventArgs e)
        {
            var picker = sender as BorderlessPickerCentered;
            // Uses the item's ToString, not the ItemDisplayBinding path, so the shown text can
            // differ from the list text. With no selection, the null-conditional call leaves Text
            // null.
            _XPickerShow.Text = picker.SelectedItem?.ToString();
            // The re-raised event passes the inner picker as sender, not this control.
            PickerSelectedIndexChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// InitializeComponent creates the named elements, such as _XPickerInputCentered,
        /// _InputContainer, _XPickerBorder and _XPickerShow. The handlers and property callbacks
        /// above use these elements, so they rely on this call running first.
        /// </summary>
        public XPickerCentered()
        {
            InitializeComponent();

        }
    }
}
