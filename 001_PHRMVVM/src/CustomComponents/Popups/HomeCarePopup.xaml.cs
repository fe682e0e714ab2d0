/*
 * Presents a popup describing one home care type, with an image, a name, a message and a call
 * command that the opener supplies through bindable properties. The constructor makes the page its
 * own binding context, so the XAML binds straight to those properties. It also switches the layout
 * to right-to-left when the cached application language is Arabic. Closing by the back button or
 * by a tap both run the inherited BackgroundClickedCommand first; only the tap path also pops the
 * top popup itself.
 */
namespace PHR_MVVM.CustomComponents.Popups
{
    using CustomActions.Common.Cache;
    using Rg.Plugins.Popup.Pages;
    using Rg.Plugins.Popup.Services;
    using Prism.Commands;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeCarePopup : PopupPage
    {
        public HomeCarePopup()
        {
            InitializeComponent();
            // Binding to itself means the XAML reads HomeCareTypeName and the other properties
            // from this page rather than from a view model, so callers set them on the page
            // instance.
            BindingContext = this;
            // Any other language value, including null, keeps the inherited flow direction.
            if (ApplicationProperties.Language == "ar")
            {
                FlowDirection = FlowDirection.RightToLeft;
            }
        }
        public static readonly BindableProperty HomeCareTypeImageProperty =
            BindableProperty.Create(nameof(HomeCareTypeImage), typeof(string),
                typeof(HomeCarePopup), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty HomeCareTypeNameProperty =
            BindableProperty.Create(nameof(HomeCareTypeName), typeof(string),
            typeof(HomeCarePopup), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty HomeCareTypeMsgProperty =
            BindableProperty.Create(nameof(HomeCareTypeMsg), typeof(string),
            typeof(HomeCarePopup), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty CallNowCommandProperty =
            BindableProperty.Create(nameof(CallNowCommand), typeof(DelegateCommand),
            typeof(HomeCarePopup), defaultBindingMode: BindingMode.TwoWay);
        public string HomeCareTypeImage
        {
            get { return (string)GetValue(HomeCareTypeImageProperty); }
            set
            {
                SetValue(HomeCareTypeImageProperty, value);
            }
        }

        public string HomeCareTypeName
        {
            get { return (string)GetValue(HomeCareTypeNameProperty); }
            set
            {
                SetValue(HomeCareTypeNameProperty, value);

            }
        }

        public string HomeCareTypeMsg
        {
            get { return (string)GetValue(HomeCareTypeMsgProperty); }
            set
            {
                SetValue(HomeCareTypeMsgProperty, value);

            }
        }
        public DelegateCommand CallNowCommand
        {
            get
            {
                return (DelegateCommand)GetValue(CallNowCommandProperty);
            }
            set
            {
                SetValue(CallNowCommandProperty, value);
            }
        }
        /// <summary>
        /// Handles the back button
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Runs before the base handler, whose return value is passed back unchanged and
            // decides whether the press is consumed.
            BackgroundClickedCommand.Execute(null);
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Tap top close popup while tap on any other area
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            BackgroundClickedCommand.Execute(null);
            // Awaited so the base back handler runs only after the popup has been removed; that
            // handler's return value is discarded.
            await PopupNavigation.Instance.PopAsync();
            base.OnBackButtonPressed();
        }


    }
}
