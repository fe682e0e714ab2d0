/*
 * A text-entry view that publishes bindable properties for its XAML layout and keeps the frame's
 * border color in step with the validation message and the focus state. Focus, unfocus and every
 * change to ErrorMsg all go through CheckErrorMsg. That method gives a non-empty error first claim
 * on the border and otherwise falls back to a focus-based color. Colors come from
 * App.Current.Resources by key, so those keys must exist in the application resources.
 */
using CustomActions.Common.Cache;
using PHR_MVVM.CustomControls;
using PHR_MVVM.Theme;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EntryInput
    {
        public EntryInput()
        {
            InitializeComponent();
            // Named elements such as CountryCodeFrame are only assigned by InitializeComponent, so
            // this check must follow it. The language is read once per instance, and only the
            // exact value "ar" turns the country-code frame right-to-left.
            if (ApplicationProperties.Language == "ar")
                this.CountryCodeFrame.FlowDirection = FlowDirection.RightToLeft;
        }
        #region Properties

        public static readonly BindableProperty FlagOfCountryProperty = BindableProperty.Create("FlagOfCountry", typeof(string), typeof(EntryInput), string.Empty);
        public string FlagOfCountry
        {
            get => (string)GetValue(FlagOfCountryProperty);
            set => SetValue(FlagOfCountryProperty, value);
        }

        /// <summary>
        /// When no value is bound, the maximum length is 255.
        /// </summary>
        public static readonly BindableProperty MaxLenghtForEntryProperty = BindableProperty.Create("MaxLenghtForEntry", typeof(int), typeof(EntryInput), 255);
        public int MaxLenghtForEntry
        {
            get => (int)GetValue(MaxLenghtForEntryProperty);
            set => SetValue(MaxLenghtForEntryProperty, value);
        }

        public static readonly BindableProperty KeyBoardTypeProperty = BindableProperty.Create("KeyBoardType", typeof(Keyboard), typeof(EntryInput), Keyboard.Default);
        public Keyboard KeyBoardType
        {
            get => (Keyboard)GetValue(KeyBoardTypeProperty);
            set => SetValue(KeyBoardTypeProperty, value);
        }

        public static readonly BindableProperty IsCountryCodeExistProperty = BindableProperty.Create("IsCountryCodeExist", typeof(bool), typeof(EntryInput), false);
        public bool IsCountryCodeExist
        {
            get => (bool)GetValue(IsCountryCodeExistProperty);
            set => SetValue(IsCountryCodeExistProperty, value);
        }

        /// <summary>
        /// TwoWay by default, so a country code changed inside the view is written back to the
        /// bound source.
        /// </summary>
        public static readonly BindableProperty CodeOfCountryProperty = BindableProperty.Create("CodeOfCountry", typeof(string), typeof(EntryInput), string.Empty, BindingMode.TwoWay);
        public string CodeOfCountry
        {
            get => (string)GetValue(CodeOfCountryProperty);
            set => SetValue(CodeOfCountryProperty, value);
        }

        public static readonly BindableProperty BindingValueProperty = BindableProperty.Create("BindingValue", typeof(string), typeof(EntryInput), string.Empty);
        public string BindingValue
        {
            get => (string)GetValue(BindingValueProperty);
            set => SetValue(BindingValueProperty, value);
        }

        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create("Placeholder", typeof(string), typeof(EntryInput), string.Empty);
        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }

        public static readonly BindableProperty BgColorProperty = BindableProperty.Create("BgColor", typeof(Color), typeof(EntryInput), null);
        public Color BgColor
        {
            get => (Color)GetValue(BgColorProperty);
            set => SetValue(BgColorProperty, value);
        }

        /// <summary>
        /// The change callback recolors the border as soon as a view model sets or clears the
        /// message, without waiting for a focus change.
        /// </summary>
        public static readonly BindableProperty ErrorMsgProperty = BindableProperty.Create("ErrorMsg", typeof(string), typeof(EntryInput), string.Empty, BindingMode.TwoWay, null,
            new BindableProperty.BindingPropertyChangedDelegate(ErrorMsgPropertyChanged));
        /// <summary>
        /// The callback is registered only on an EntryInput property, so the cast yields the
        /// control itself.
        /// </summary>
        private static void ErrorMsgPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as EntryInput).CheckErrorMsg();
        }
        public string ErrorMsg
        {
            get => (string)GetValue(ErrorMsgProperty);
            set => SetValue(ErrorMsgProperty, value);
        }

        /// <summary>
        /// Defaults to null when no command is bound.
        /// </summary>
        public static readonly BindableProperty OpenCountryCodePopUpCommandProperty = BindableProperty.Create("OpenCountryCodePopUpCommand", typeof(ICommand), typeof(EntryInput), null, BindingMode.TwoWay, null, null, null, null, null);
        public ICommand OpenCountryCodePopUpCommand
        {
            get => (ICommand)GetValue(OpenCountryCodePopUpCommandProperty);
            set => SetValue(OpenCountryCodePopUpCommandProperty, value);
        }

        #endregion
        /// <summary>
        /// The border is decided by CheckErrorMsg, while the text color changes on focus regardless
        /// of any error.
        /// </summary>
        private void BorderlessEntry_Focused(object sender, FocusEventArgs e)
        {
            CheckErrorMsg();
            this.BorderlessEntry.TextColor = (Color)App.Current.Resources["OceanBlueColor"];
        }

        /// <summary>
        /// Re-checking on blur moves the border from the focus color to the resting color unless an
        /// error is present.
        /// </summary>
        private void BorderlessEntry_Unfocused(object sender, FocusEventArgs e)
        {
            CheckErrorMsg();
            this.BorderlessEntry.TextColor = (Color)App.Current.Resources["CodeColor"];
        }

        /// <summary>
        /// An error takes priority over focus, and null and "" both count as no error. For example,
        /// with ErrorMsg "Required" while focused, the border gets ErrorColor rather than
        /// OceanBlueColor.
        /// </summary>
        private void CheckErrorMsg()
        {
            if (!string.IsNullOrEmpty(this.ErrorMsg))
                this.Frame.BorderColor = (Color)App.Current.Resources["ErrorColor"];
            else
                CheckIsEntryFocusedOrNot();
        }

        /// <summary>
        /// IsFocused is read at call time, so the result depends on the entry's focus state when
        /// the focus handlers or the ErrorMsg callback run.
        /// </summary>
        private void CheckIsEntryFocusedOrNot()
        {
            if (this.BorderlessEntry.IsFocused)
                this.Frame.BorderColor = (Color)App.Current.Resources["OceanBlueColor"];
            else
                this.Frame.BorderColor = (Color)App.Current.Resources["FrameColor"];
        }
    }
}
