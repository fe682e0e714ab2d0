/*
 * Wraps a Xamarin.Forms Picker in a StackLayout and exposes its settings as bindable properties,
 * so pages can set them from XAML or from view-model bindings. Most properties only store a value.
 * Three of them have change callbacks that push values into the inner picker or refresh the label:
 * the items source, the display-binding path and the title. When the selection changes, the label
 * _XPickerShow is rewritten from the selected item: a LookupInstanceUIModel shows its Name, a
 * string or int shows its text, and anything else shows Resource.Empty. Private handlers re-raise
 * the inner picker's focus and selection events as this control's own events, and a SelectedItem
 * property change runs SelectedChangedCommand.
 */
using PHR_MVVM.Theme;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CustomActions.Common.Translation.Resx;

namespace PHR_MVVM.CustomComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class XPicker : StackLayout
    {
        /// <summary>
        /// InitializeComponent sets the named child fields _XPickerInput and _XPickerShow, so it
        /// has to run before any property callback touches them. The timestamps written before and
        /// after it show how long the markup load takes.
        /// </summary>
        public XPicker()
        {
            Console.WriteLine("before XPicker  InitializeComponent : " + DateTime.Now.ToString());
            InitializeComponent();
            Console.WriteLine("after XPicker  InitializeComponent : " + DateTime.Now.ToString());
        }
        //https://docs.microsoft.com/en-us/dotnet/api/xamarin.forms.bindableproperty.create?view=xamarin-forms

        public Picker
        _InnerInput
        {
            // Read-only access to the inner Picker, used by the static callbacks and the tap
            // handler, and open to callers who need its SelectedItem or want to focus it.
            get { return _XPickerInput; }
        }
        /// <summary>
        /// Two-way, default empty string, with no change callback; nothing in this class reads it,
        /// so it only stores a value for bindings.
        /// </summary>
        public static readonly BindableProperty PickerLabelProperty =
               BindableProperty.Create(
               propertyName: "PickerLabel",
                            returnType: typeof(string),
                            declaringType: typeof(XPicker),
                            defaultValue: "",
                            defaultBindingMode: BindingMode.TwoWay);

        public string PickerLabel
        {
            get { return (string)GetValue(PickerLabelProperty); }
            set { SetValue(PickerLabelProperty, value); }
        }
        //-------picker item display-----------
        public static readonly BindableProperty PickerItemDisplayBindingAttrProperty =
          BindableProperty.Create(
          propertyName: "PickerItemDisplayBindingAttr",
                       returnType: typeof(string),
                       declaringType: typeof(XPicker),
                       defaultValue: "",
                       defaultBindingMode: BindingMode.TwoWay, propertyChanged: PickerItemDisplayBindingAttrChenged);

        /// <summary>
        /// Builds a Binding on the given path and sets it as the inner picker's ItemDisplayBinding;
        /// for example, "Name" makes each item show its Name. A null, empty or whitespace value is
        /// skipped, so the earlier binding stays. The path is read back from the property rather
        /// than from newValue, which works because the property already holds the new value when
        /// the callback runs.
        /// </summary>
        private static void PickerItemDisplayBindingAttrChenged(BindableObject bindable, object oldValue, object newValue)
        {
            XPicker _this = bindable as XPicker;
            if (!String.IsNullOrWhiteSpace(newValue?.ToString()))
            {
                _this._XPickerInput.ItemDisplayBinding = new Binding(_this.PickerItemDisplayBindingAttr, BindingMode.Default, null, null, null, null);
            }
        }

        public string PickerItemDisplayBindingAttr
        {
            get { return (string)GetValue(PickerItemDisplayBindingAttrProperty); }
            set { SetValue(PickerItemDisplayBindingAttrProperty, value); }
        }

        /// <summary>
        /// Stores a flag with no callback; it is one-way and defaults to false, and nothing in this
        /// class reads it.
        /// </summary>
        public static readonly BindableProperty PickerHasImgProperty =
            BindableProperty.Create(
            propertyName: "PickerHasImg",
                         returnType: typeof(bool),
                         declaringType: typeof(XPicker),
                         defaultValue: false,
                         defaultBindingMode: BindingMode.OneWay);

        public bool PickerHasImg
        {
            get { return (bool)GetValue(PickerHasImgProperty); }
            set { SetValue(PickerHasImgProperty, value); }
        }
        /// <summary>
        /// Image source store with no callback, default null; it is separate from PickerErrorImage
        /// below, and neither is read here.
        /// </summary>
        public static readonly BindableProperty PickerImageProperty =
            BindableProperty.Create(
            propertyName: "PickerImage",
                          returnType: typeof(ImageSource),
                          declaringType: typeof(XPicker),
                          defaultValue: null,
                          defaultBindingMode: BindingMode.OneWay);

        public ImageSource PickerImage
        {
            get { return (ImageSource)GetValue(PickerImageProperty); }
            set { SetValue(PickerImageProperty, value); }
        }
        public static readonly BindableProperty PickerErrorImageProperty =
            BindableProperty.Create(
            propertyName: "PickerErrorImage",
                          returnType: typeof(ImageSource),
                          declaringType: typeof(XPicker),
                          defaultValue: null,
                          defaultBindingMode: BindingMode.OneWay);

        public ImageSource PickerErrorImage
        {
            get { return (ImageSource)GetValue(PickerErrorImageProperty); }
            set { SetValue(PickerErrorImageProperty, value); }
        }


        //--------picker title---------------

        public static readonly BindableProperty PickerTitleProperty =
            BindableProperty.Create(
            propertyName: "PickerTitle",
                         returnType: typeof(string),
                         declaringType: typeof(XPicker),
                         defaultValue: null,
                         defaultBindingMode: BindingMode.TwoWay,
                         propertyChanged: PickerTitlePropertyChanged);

        /// <summary>
        /// Ignores both title values and re-syncs _XPickerShow from the picker's current
        /// SelectedItem, using the same rules as the selection handler. Setting a title therefore
        /// refreshes the label: a selected "A" shows "A", and no selection shows Resource.Empty.
        /// </summary>
        private static void PickerTitlePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            XPicker XPickerSelf = bindable as XPicker;
            var picker = XPickerSelf._InnerInput;
            if (picker.SelectedItem is PHR_MVVM.Models.Profile.LookupInstanceUIModel)
            {
                var item = picker.SelectedItem as PHR_MVVM.Models.Profile.LookupInstanceUIModel;
                // A LookupInstanceUIModel is shown by its Name property, not by ToString.
                XPickerSelf._XPickerShow.Text = item.Name;
            }
            else if (picker.SelectedItem is String
                || (picker.SelectedItem is int && !String.IsNullOrEmpty(picker.SelectedItem.ToString()) && !String.IsNullOrWhiteSpace(picker.SelectedItem.ToString())))
            {
                // A string or boxed int is shown as its own text, so 42 becomes "42".
                XPickerSelf._XPickerShow.Text = picker.SelectedItem.ToString();
            }
            else
            {
                // Any other item type lands here, as does a null SelectedItem when nothing is
                // selected.
                XPickerSelf._XPickerShow.Text = Resource.Empty;
            }

        }


        public string PickerTitle
        {
            get { return (string)GetValue(PickerTitleProperty); }
            set { SetValue(PickerTitleProperty, value); }
        }

        //--------picker Color----------

        public static readonly BindableProperty PickerColorProperty =
            BindableProperty.Create(
            propertyName: "PickerColor",
                          returnType: typeof(Color),
                          declaringType: typeof(XPicker),
                          defaultValue: Color.FromHex("#3b3b3b"),
                          defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// One-way color store with a fixed hex default and no callback; PickerTitleColor below
        /// works the same way.
        /// </summary>
        public Color PickerColor
        {
            get { return (Color)GetValue(PickerColorProperty); }
            set { SetValue(PickerColorProperty, value); }
        }
        //--------picker text Color----------

        public static readonly BindableProperty PickerTitleColorProperty =
            BindableProperty.Create(
            propertyName: "PickerTitleColor",
                          returnType: typeof(Color),
                          declaringType: typeof(XPicker),
                          defaultValue: Color.FromHex("#3b3b3b"),
                          defaultBindingMode: BindingMode.OneWay);

        public Color PickerTitleColor
        {
            get { return (Color)GetValue(PickerTitleColorProperty); }
            set { SetValue(PickerTitleColorProperty, value); }
        }
        /// <summary>
        /// Registered with positional arguments: default null, one-way, no validation delegate, and
        /// PickerItemsSourceChenged as the change callback.
        /// </summary>
        public static BindableProperty PickerItemsSourceProperty = BindableProperty.Create(
           "PickerItemsSource",
           typeof(System.Collections.IEnumerable),
           typeof(XPicker),
           null,
           BindingMode.OneWay,
           null, PickerItemsSourceChenged);

        /// <summary>
        /// Forwards the new source to the inner picker: an IList or null is passed as is, and any
        /// other IEnumerable is first copied into a list.
        /// </summary>
        private static void PickerItemsSourceChenged(BindableObject bindable, object oldValue, object newValue)
        {
            XPicker _this = bindable as XPicker;
            // A List<T> or other IList goes through unchanged. A LINQ query or a HashSet is copied
            // once into a List<object>, so later changes to the original sequence do not appear in
            // the picker.
            _this._InnerInput.ItemsSource = newValue as System.Collections.IList ?? (newValue as System.Collections.IEnumerable)?.Cast<object>().ToList();

            // The display binding is rebuilt after each new source whenever a path is set. This
            // makes the path apply to the new items even when it was assigned before the source.
            if (!string.IsNullOrWhiteSpace(_this.PickerItemDisplayBindingAttr))
            {
                _this._XPickerInput.ItemDisplayBinding = new Binding(_this.PickerItemDisplayBindingAttr, BindingMode.Default, null, null, null, null);
            }

        }

        /// <summary>
        /// Setting this property is the only way shown here to fill the inner picker; the getter
        /// returns what was assigned, not the copied list.
        /// </summary>
        public System.Collections.IEnumerable PickerItemsSource
        {
            get { return (System.Collections.IEnumerable)GetValue(PickerItemsSourceProperty); }
            set { SetValue(PickerItemsSourceProperty, value); }
        }


        //-------picker selectedItem---------------
        public static readonly BindableProperty PickerSelectedIndexProperty =
          BindableProperty.Create(
          propertyName: "PickerSelectedIndex",
                        returnType: typeof(int),
                        declaringType: typeof(XPicker),
                        defaultValue: -1,
                        defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// One-way, with -1 as the usual "nothing selected" value. Nothing in this class ties it to
        /// the inner picker's SelectedIndex, so it only stores a value.
        /// </summary>
        public int PickerSelectedIndex
        {
            get { return (int)GetValue(PickerSelectedIndexProperty); }
            set { SetValue(PickerSelectedIndexProperty, value); }
        }

        //----------PickerName--------------
        public static readonly BindableProperty PickerNameProperty =
          BindableProperty.Create(
          propertyName: "PickerName",
                        returnType: typeof(string),
                        declaringType: typeof(XPicker),
                        defaultValue: null,
                        defaultBindingMode: BindingMode.OneWay);

        public string PickerName
        {
            // Converts whatever is stored with ToString and returns null when the value is null.
            get { return GetValue(PickerNameProperty)?.ToString(); }
            set { SetValue(PickerNameProperty, value); }
        }

        //---------Picker selected item

        public static readonly BindableProperty PickerSelectedItemProperty =
            BindableProperty.Create(
            propertyName: "PickerSelectedItem",
                          returnType: typeof(object),
                          declaringType: typeof(XPicker),
                          defaultValue: null,
                          defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Stored only: it is not synced with the inner picker's SelectedItem in this class.
        /// </summary>
        public object PickerSelectedItem
        {
            get { return GetValue(PickerSelectedItemProperty); }
            set { SetValue(PickerSelectedItemProperty, value); }
        }

        /// <summary>
        /// All three events pass the inner Picker as sender, not this XPicker, so subscribers must
        /// not cast sender to XPicker.
        /// </summary>
        public event EventHandler PickerSelectedIndexChanged;
        public event EventHandler PickerUnFocused;
        public event EventHandler PickerFocused;


        /// <summary>
        /// Re-raises the loss of focus as PickerUnFocused, with the original sender and
        /// FocusEventArgs.
        /// </summary>
        private void _XPickerInput_Unfocused(object sender, FocusEventArgs e)
        {
            PickerUnFocused?.Invoke(sender, e);
        }

        /// <summary>
        /// Re-raises gaining focus as PickerFocused, passing the same arguments through.
        /// </summary>
        private void _XPickerInput_Focused(object sender, FocusEventArgs e)
        {
            PickerFocused?.Invoke(sender, e);
        }

        private void _XPickerInput_SelectedIndexChanged(object sender, EventArgs e)
        {

            //---pickerBinded

            if (sender == null)
            {
                // With no sender there is no picker to read from, so the label and the event are
                // both left alone.
                return;
            }
            var item = sender as Picker;
            if (item == null)
            {
                // A sender that is not a Picker also leaves the label unchanged and raises no
                // event.
                return;
            }
            // Finds the owning XPicker by going up three parent levels. The picker must sit
            // exactly three layout levels below it; otherwise a null parent or a failed cast
            // throws a NullReferenceException.
            var XPickerParent = item.Parent.Parent.Parent as XPicker;

            if (item.SelectedItem is PHR_MVVM.Models.Profile.LookupInstanceUIModel)
            {
                var Nitem = (PHR_MVVM.Models.Profile.LookupInstanceUIModel)item.SelectedItem;
                // Same display rules as PickerTitlePropertyChanged: a lookup model shows its Name.
                XPickerParent._XPickerShow.Text = Nitem.Name;
            }
            else if (item.SelectedItem is String
                || (item.SelectedItem is int && !String.IsNullOrEmpty(((int)item.SelectedItem).ToString()) && !String.IsNullOrWhiteSpace(item.SelectedItem.ToString())))
            {
                // A string or boxed int is shown as its text, for example "Male" or "3".
                XPickerParent._XPickerShow.Text = item.SelectedItem.ToString();
            }
            else
            {
                // Covers a cleared selection (SelectedItem null) and any other type.
                XPickerParent._XPickerShow.Text = Resource.Empty;
            }

            // Raised only after the label is updated, so subscribers already see the new text in
            // _XPickerShow.
            PickerSelectedIndexChanged?.Invoke(sender, e);
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Passes focus on to the inner picker, so a tap on the surrounding view acts like a
            // tap on the picker and raises PickerFocused through the handler above.
            _InnerInput.Focus();
        }

        /// <summary>
        /// Two-way, default true; there is no callback here, so it does not set the inner picker's
        /// IsEnabled by itself.
        /// </summary>
        public static readonly BindableProperty PickerIsEnabeledProperty =
            BindableProperty.Create(
            propertyName: "PickerIsEnabeled",
                        returnType: typeof(bool),
                        declaringType: typeof(XPicker),
                        defaultValue: true,
                        defaultBindingMode: BindingMode.TwoWay);

        public bool PickerIsEnabeled
        {
            get { return (bool)GetValue(PickerIsEnabeledProperty); }
            set { SetValue(PickerIsEnabeledProperty, value); }
        }

        /// <summary>
        /// One-way flag, default false, with no callback; it stores a layout choice for bindings.
        /// </summary>
        public static readonly BindableProperty PickerCenteredProperty =
               BindableProperty.Create(
               propertyName: "PickerCentered",
                           returnType: typeof(bool),
                           declaringType: typeof(XPicker),
                           defaultValue: false,
                           defaultBindingMode: BindingMode.OneWay);

        public bool PickerCentered
        {
            get { return (bool)GetValue(PickerCenteredProperty); }
            set { SetValue(PickerCenteredProperty, value); }
        }

        /// <summary>
        /// Two-way, default false, with no callback; nothing in this class reads it.
        /// </summary>
        public static readonly BindableProperty EnableShowModeProperty =
          BindableProperty.Create(
          propertyName: "EnableShowMode",
                      returnType: typeof(bool),
                      declaringType: typeof(XPicker),
                      defaultValue: false,
                      defaultBindingMode: BindingMode.TwoWay);

        public bool EnableShowMode
        {
            get { return (bool)GetValue(EnableShowModeProperty); }
            set { SetValue(EnableShowModeProperty, value); }
        }

        /// <summary>
        /// Watches every property change of the inner picker but reacts only to "SelectedItem". It
        /// runs the command with SelectedChangedCommandParameter, not the new item, and does
        /// nothing when no command is bound.
        /// </summary>
        private void _XPickerInput_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedItem")
            {
                SelectedChangedCommand?.Execute(SelectedChangedCommandParameter);
            }
        }

        /// <summary>
        /// Message text paired with PickerState, default empty string; it is stored only.
        /// </summary>
        public string PickerStateMsg
        {
            get { return (string)GetValue(PickerStateMsgProperty); }
            set { SetValue(PickerStateMsgProperty, value); }
        }
        public static readonly BindableProperty PickerStateMsgProperty =
            BindableProperty.Create(
            propertyName: "PickerStateMsg",
                        returnType: typeof(string),
                        declaringType: typeof(XPicker),
                        defaultValue: "",
                        defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Two-way integer, default 4; no code in this class gives meaning to its values.
        /// </summary>
        public int PickerState
        {
            get { return (int)GetValue(PickerStateProperty); }
            set { SetValue(PickerStateProperty, value); }
        }
        public static readonly BindableProperty PickerStateProperty =
            BindableProperty.Create(
            propertyName: "PickerState",
                          returnType: typeof(int),
                          declaringType: typeof(XPicker),
                          defaultValue: 4,
                          defaultBindingMode: BindingMode.TwoWay);


        /// <summary>
        /// Typed as Prism's DelegateCommand&lt;object&gt;, so only that command type fits this
        /// property, and any other ICommand is not accepted. The command runs from
        /// _XPickerInput_PropertyChanged.
        /// </summary>
        public DelegateCommand<object> SelectedChangedCommand
        {
            get { return (DelegateCommand<object>)GetValue(SelectedChangedCommandProperty); }
            set { SetValue(SelectedChangedCommandProperty, value); }
        }

        public static readonly BindableProperty SelectedChangedCommandProperty =
            BindableProperty.Create(
                propertyName: "SelectedChangedCommand",
                returnType: typeof(DelegateCommand<object>),
                declaringType: typeof(XPicker),
                defaultValue: null,
                defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Passed unchanged to SelectedChangedCommand.Execute on each selection change; it stays
        /// null unless bound.
        /// </summary>
        public object SelectedChangedCommandParameter
        {
            get { return GetValue(SelectedChangedCommandParameterProperty); }
            set { SetValue(SelectedChangedCommandParameterProperty, value); }
        }

        public static readonly BindableProperty SelectedChangedCommandParameterProperty =
            BindableProperty.Create(
                propertyName: "SelectedChangedCommandParameter",
                returnType: typeof(object),
                declaringType: typeof(XPicker),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay);
    }

}
