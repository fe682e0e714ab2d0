/*
 * Defines a popup page whose texts, button labels, button commands, button styles, first-button
 * visibility, background color and centered image are bindable properties, so one popup layout can
 * show different outcomes. Each property pairs a static BindableProperty with a CLR wrapper that
 * reads and writes the page's bindable store through GetValue and SetValue. The constructor loads
 * the compiled XAML and then switches the page to right-to-left when the cached application
 * language is Arabic. A tap outside the popup does not dismiss it.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SaveRecordSuccessfullyPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        #region Bindable Properties

        /// <summary>
        /// The name string passed to Create must match the wrapper property name, or XAML bindings
        /// and setters by name will not find it. Commands default to null, so nothing runs until a
        /// caller supplies one.
        /// </summary>
        public static BindableProperty ClosePopUpCommandProperty = BindableProperty.Create("ClosePopUpCommand", typeof(ICommand), typeof(SaveRecordSuccessfullyPopup), null, BindingMode.OneWay);

        /// <summary>
        /// The text properties default to an empty string rather than null, so text bound to an
        /// unset title shows nothing.
        /// </summary>
        public static BindableProperty BoldTitleProperty = BindableProperty.Create("BoldTitle", typeof(string), typeof(SaveRecordSuccessfullyPopup), string.Empty, BindingMode.OneWay);
        public static BindableProperty FirstTitleProperty = BindableProperty.Create("FirstTitle", typeof(string), typeof(SaveRecordSuccessfullyPopup), string.Empty, BindingMode.OneWay);
        public static BindableProperty SecondTitle_1Property = BindableProperty.Create("SecondTitle_1", typeof(string), typeof(SaveRecordSuccessfullyPopup), string.Empty, BindingMode.OneWay);
        public static BindableProperty SecondTitle_2Property = BindableProperty.Create("SecondTitle_2", typeof(string), typeof(SaveRecordSuccessfullyPopup), string.Empty, BindingMode.OneWay);


        /// <summary>
        /// Button texts and their commands are separate properties, so a label can be set without
        /// wiring an action and vice versa.
        /// </summary>
        public static BindableProperty FirstButtonProperty = BindableProperty.Create("FirstButton", typeof(string), typeof(SaveRecordSuccessfullyPopup), string.Empty, BindingMode.OneWay);

        public static BindableProperty SecondButtonProperty = BindableProperty.Create("SecondButton", typeof(string), typeof(SaveRecordSuccessfullyPopup), string.Empty, BindingMode.OneWay);

        public static BindableProperty SecondButtonCommandProperty = BindableProperty.Create("SecondButtonCommand", typeof(ICommand), typeof(SaveRecordSuccessfullyPopup), null, BindingMode.OneWay);
        /// <summary>
        /// The spelling SecondButtoNStyle is part of the public name; bindings and setters must use
        /// it exactly as written.
        /// </summary>
        public static BindableProperty SecondButtoNStyleProperty = BindableProperty.Create("SecondButtoNStyle", typeof(Style), typeof(SaveRecordSuccessfullyPopup), null, BindingMode.OneWay);
        public static BindableProperty FirstButtonStyleProperty = BindableProperty.Create("FirstButtonStyle", typeof(Style), typeof(SaveRecordSuccessfullyPopup), null, BindingMode.OneWay);

        public static BindableProperty FirstButtonCommandProperty = BindableProperty.Create("FirstButtonCommand", typeof(ICommand), typeof(SaveRecordSuccessfullyPopup), null, BindingMode.OneWay);

        /// <summary>
        /// Defaults to true, so the first button stays visible unless a caller sets this to false.
        /// </summary>
        public static BindableProperty ShowFirstButtonProperty = BindableProperty.Create("ShowFirstButton", typeof(bool), typeof(SaveRecordSuccessfullyPopup), true, BindingMode.OneWay);

        public static BindableProperty BgColorProperty = BindableProperty.Create("BgColor", typeof(Color), typeof(SaveRecordSuccessfullyPopup), null, BindingMode.OneWay);

        /// <summary>
        /// No image is set by default; the caller must supply an ImageSource.
        /// </summary>
        public static BindableProperty CenteredImageProperty = BindableProperty.Create("CenteredImage", typeof(ImageSource), typeof(SaveRecordSuccessfullyPopup), null, BindingMode.OneWay);


        #endregion Bindable Properties

        #region Public Properties

        /// <summary>
        /// Each wrapper below only forwards to GetValue or SetValue with its matching property, so
        /// changes made through bindings and through code go through the same store.
        /// </summary>
        public ICommand ClosePopUpCommand
        {
            get { return (ICommand)GetValue(ClosePopUpCommandProperty); }
            set { SetValue(ClosePopUpCommandProperty, value); }
        }

        public string BoldTitle
        {
            get { return (string)GetValue(BoldTitleProperty); }
            set { SetValue(BoldTitleProperty, value); }
        }
        public string FirstTitle
        {
            get { return (string)GetValue(FirstTitleProperty); }
            set { SetValue(FirstTitleProperty, value); }
        }
        public string SecondTitle_1
        {
            get { return (string)GetValue(SecondTitle_1Property); }
            set { SetValue(SecondTitle_1Property, value); }
        }
        public string SecondTitle_2
        {
            get { return (string)GetValue(SecondTitle_2Property); }
            set { SetValue(SecondTitle_2Property, value); }
        }

        public string FirstButton
        {
            get { return (string)GetValue(FirstButtonProperty); }
            set { SetValue(FirstButtonProperty, value); }
        }

        public string SecondButton
        {
            get { return (string)GetValue(SecondButtonProperty); }
            set { SetValue(SecondButtonProperty, value); }
        }
        public ICommand SecondButtonCommand
        {
            get { return (ICommand)GetValue(SecondButtonCommandProperty); }
            set { SetValue(SecondButtonCommandProperty, value); }
        }
        public Style SecondButtoNStyle
        {
            get { return (Style)GetValue(SecondButtoNStyleProperty); }
            set { SetValue(SecondButtoNStyleProperty, value); }
        }
        public Style FirstButtonStyle
        {
            get { return (Style)GetValue(FirstButtonStyleProperty); }
            set { SetValue(FirstButtonStyleProperty, value); }
        }

        public ICommand FirstButtonCommand
        {
            get { return (ICommand)GetValue(FirstButtonCommandProperty); }
            set { SetValue(FirstButtonCommandProperty, value); }
        }

        public bool ShowFirstButton
        {
            get { return (bool)GetValue(ShowFirstButtonProperty); }
            set { SetValue(ShowFirstButtonProperty, value); }
        }

        public Color BgColor
        {
            get { return (Color)GetValue(BgColorProperty); }
            set { SetValue(BgColorProperty, value); }
        }

        public ImageSource CenteredImage
        {
            get { return (ImageSource)GetValue(CenteredImageProperty); }
            set { SetValue(CenteredImageProperty, value); }
        }

        #endregion Public Properties
        public SaveRecordSuccessfullyPopup()
        {
            InitializeComponent();
                // The check runs after InitializeComponent, once the XAML tree exists, and matches
                // only the exact string "ar". Any other value, including "AR" or "ar-SA", keeps
                // the default flow direction.
                if (CustomActions.Common.Cache.ApplicationProperties.Language == "ar")
                {
                    // FlowDirection set on the page is inherited by its children that have not set
                    // their own, so the whole popup mirrors.
                    this.FlowDirection = FlowDirection.RightToLeft;
                }
        }
        /// <summary>
        /// Returning false tells the popup library not to close the page when its background is
        /// tapped, so the popup stays until dismissed another way.
        /// </summary>
        protected override bool OnBackgroundClicked()
        {
            return false;
        }

        /// <summary>
        /// Back-button handling is left entirely to the base PopupPage.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }
    }
}
