/*
 * A self-bound message popup page: the constructor loads the XAML and sets BindingContext to the
 * page itself, so its bindable properties (title, message, image, footer button and footer label)
 * and its notifying flags feed the layout directly. The change callbacks for the image and footer
 * sources switch the visibility of the named elements PopUpImage, PopUpFooterLabel and
 * PopUpFooterImage. While the page is shown, OnAppearing starts a one-second timer that shakes the
 * image, unless ConnectedLabelVisibility is true, and OnDisappearing clears isAnimating so the
 * timer stops. Background taps and the back button go to BackgroundClickedCommand when it is set;
 * otherwise a tap clears ApplicationProperties.HasConnectionPopup and pops the popup.
 */
using FFImageLoading.Forms;
using CustomActions.Common;
using CustomActions.Common.Cache;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class XPopUpMsg : PopupPage, INotifyPropertyChanged
    {
        #region Data Members
        /// <summary>
        /// Per instance, so setting it on one popup does not change what another popup reads.
        /// </summary>
        private bool buttonVisibility = false;
        /// <summary>
        /// Per instance like buttonVisibility, so ShareIconVisible is not shared across popup instances.
        /// </summary>
        private bool shareIconVisible = false;
        /// <summary>
        /// Per instance, so IsBadgePopup set to true on one popup does not carry over to later
        /// popups.
        /// </summary>
        private bool _IsBadgePopup = false;
        /// <summary>
        /// Set true in OnAppearing and false in OnDisappearing; the timer callback returns it, so
        /// the timer keeps repeating only while this flag is true.
        /// </summary>
        private bool isAnimating;
        /// <summary>
        /// When true, each timer tick skips the shake animation, but the timer itself keeps
        /// running.
        /// </summary>
        private bool connectedLabelVisibility;
        private bool footerLabelVisibile;

        #endregion

        #region Properties
        /// <summary>
        /// Each setter here raises PropertyChanged with the property's name, so bindings against
        /// this page (its own BindingContext) refresh on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public bool ConnectedLabelVisibility
        {
            get
            {
                return connectedLabelVisibility;
            }
            set
            {
                connectedLabelVisibility = value;
                OnPropertyChanged(nameof(ConnectedLabelVisibility));
            }
        }

        public bool ButtonVisibility
        {
            get
            {
                return buttonVisibility;
            }
            set
            {
                buttonVisibility = value;
                OnPropertyChanged(nameof(ButtonVisibility));
            }
        }
        public bool FooterLabelVisibile
        {
            get
            {
                return footerLabelVisibile;
            }
            set
            {
                footerLabelVisibile = value;
                OnPropertyChanged(nameof(FooterLabelVisibile));
            }
        }
        
        public bool ShareIconVisible
        {
            get
            {
                return shareIconVisible;
            }
            set
            {
                shareIconVisible = value;
                OnPropertyChanged(nameof(ShareIconVisible));
            }
        }

        public bool IsBadgePopup
        {
            get
            {
                return _IsBadgePopup;
            }
            set
            {
                _IsBadgePopup = value;
                OnPropertyChanged(nameof(IsBadgePopup));
            }
        }

        #endregion

        #region Bindable Properties

        /// <summary>
        /// No change callback, so setting IsLoading has no effect in this class; only bindings can
        /// react to it.
        /// </summary>
        public static BindableProperty IsLoadingProperty
            = BindableProperty.Create(
                propertyName: nameof(IsLoading),
                returnType: typeof(bool),
                declaringType: typeof(XPopUpMsg),
                defaultValue: default(bool),
                propertyChanged: null);

        /// <summary>
        /// Defaults to default(PopUpType) and has no callback, so this class never branches on the
        /// popup type itself.
        /// </summary>
        public static BindableProperty PopUpTypesProperty
            = BindableProperty.Create(
                propertyName: nameof(PopUpTypes),
                returnType: typeof(PopUpType),
                declaringType: typeof(XPopUpMsg),
                defaultValue: default(PopUpType),
                propertyChanged: null);

        public bool IsLoading
        {
            get { return (bool)GetValue(IsLoadingProperty); }
            set { SetValue(IsLoadingProperty, value); }
        }

        public PopUpType PopUpTypes
        {
            get { return (PopUpType)GetValue(PopUpTypesProperty); }
            set { SetValue(PopUpTypesProperty, value); }
        }

        public static BindableProperty PopUpImageSrcProperty
            = BindableProperty.Create(
                propertyName: nameof(PopUpImageSrc),
                returnType: typeof(ImageSource),
                declaringType: typeof(XPopUpMsg),
                defaultValue: default(ImageSource),
                propertyChanged: PopUpImageSrcPropertyChanged);

        /// <summary>
        /// Visibility follows the new value: a non-null source shows PopUpImage and null hides it,
        /// so clearing the source also hides the image. The cast holds because the property is
        /// registered on XPopUpMsg.
        /// </summary>
        private static void PopUpImageSrcPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            XPopUpMsg popup = (XPopUpMsg)bindable;

            if (newValue != null)
            {
                popup.PopUpImage.IsVisible = true;
            }
            else
            {
                popup.PopUpImage.IsVisible = false;
            }
        }

        public ImageSource PopUpImageSrc
        {
            get { return (ImageSource)GetValue(PopUpImageSrcProperty); }
            set { SetValue(PopUpImageSrcProperty, value); }
        }

        /// <summary>
        /// If the caller never sets a title, the literal default "Popup title" is what the binding
        /// shows.
        /// </summary>
        public static BindableProperty PopUpTitleProperty
            = BindableProperty.Create(
                propertyName: nameof(PopUpTitle),
                returnType: typeof(string),
                declaringType: typeof(XPopUpMsg),
                defaultValue: "Popup title",
                propertyChanged: null);

        public string PopUpTitle
        {
            get { return (string)GetValue(PopUpTitleProperty); }
            set { SetValue(PopUpTitleProperty, value); }
        }

        public static BindableProperty PopUpMsgProperty
            = BindableProperty.Create(
                propertyName: nameof(PopUpMsg),
                returnType: typeof(string),
                declaringType: typeof(XPopUpMsg),
                defaultValue: "Popup Msg",
                propertyChanged: null);

        public string PopUpMsg
        {
            get { return (string)GetValue(PopUpMsgProperty); }
            set { SetValue(PopUpMsgProperty, value); }
        }

        /// <summary>
        /// Defaults to false and has no callback; nothing in this class reads it, so it acts only
        /// through bindings.
        /// </summary>
        public static BindableProperty PopUpHasFooterProperty
            = BindableProperty.Create(
                propertyName: nameof(PopUpHasFooter),
                returnType: typeof(bool),
                declaringType: typeof(XPopUpMsg),
                defaultValue: false,
                propertyChanged: null);

        public bool PopUpHasFooter
        {
            get { return (bool)GetValue(PopUpHasFooterProperty); }
            set { SetValue(PopUpHasFooterProperty, value); }
        }

        public static BindableProperty PopUpFooterBtnTextProperty
            = BindableProperty.Create(
                propertyName: nameof(PopUpFooterBtnText),
                returnType: typeof(string),
                declaringType: typeof(XPopUpMsg),
                defaultValue: default(string),
                propertyChanged: PopUpFooterBtnTextChanged);

        private static void PopUpFooterBtnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            XPopUpMsg popup = (XPopUpMsg)bindable;
        }

        public string PopUpFooterBtnText
        {
            get { return (string)GetValue(PopUpFooterBtnTextProperty); }
            set { SetValue(PopUpFooterBtnTextProperty, value); }
        }

        /// <summary>
        /// The default is written as the double 1d because BindableProperty.Create checks that the
        /// default matches returnType, and an int literal would fail that check. A value of 1 means
        /// fully opaque.
        /// </summary>
        public static BindableProperty PopUpFooterBtnOpacityProperty
            = BindableProperty.Create(
                propertyName: nameof(PopUpFooterBtnOpacity),
                returnType: typeof(double),
                declaringType: typeof(XPopUpMsg),
                defaultValue: 1d,
                propertyChanged: null);

        public double PopUpFooterBtnOpacity
        {
            get { return (double)GetValue(PopUpFooterBtnOpacityProperty); }
            set { SetValue(PopUpFooterBtnOpacityProperty, value); }
        }

        /// <summary>
        /// A shared, stateless no-op command used as the default, so PopUpFooterBtnCommand is never
        /// null unless a caller sets it to null, and a bound button with no command assigned does
        /// nothing when pressed.
        /// </summary>
        public static readonly ICommand defaulfPopUpFooterBtnCommand = new Command(() => { });

        public static BindableProperty PopUpFooterBtnCommandProperty
           = BindableProperty.Create(
               propertyName: nameof(PopUpFooterBtnCommand),
               returnType: typeof(ICommand),
               declaringType: typeof(XPopUpMsg),
               defaultValue: defaulfPopUpFooterBtnCommand,
               propertyChanged: null);

        public ICommand PopUpFooterBtnCommand
        {
            get { return (ICommand)GetValue(PopUpFooterBtnCommandProperty); }
            set { SetValue(PopUpFooterBtnCommandProperty, value); }
        }

        /// <summary>
        /// The footer label text is black unless a caller supplies another color.
        /// </summary>
        public static BindableProperty PopUpFooterLabelColorProperty
          = BindableProperty.Create(
              propertyName: nameof(PopUpFooterLabelColor),
              returnType: typeof(Color),
              declaringType: typeof(XPopUpMsg),
              defaultValue: Color.Black,
              propertyChanged: null);

        public Color PopUpFooterLabelColor
        {
            get { return (Color)GetValue(PopUpFooterLabelColorProperty); }
            set { SetValue(PopUpFooterLabelColorProperty, value); }
        }

        public static BindableProperty PopUpFooterLabelTextProperty
            = BindableProperty.Create(
                propertyName: nameof(PopUpFooterLabelText),
                returnType: typeof(string),
                declaringType: typeof(XPopUpMsg),
                defaultValue: default(string),
                propertyChanged: PopUpFooterLabelTextChanged);

        /// <summary>
        /// This shows the label on each non-null assignment. Assigning null leaves it as it is.
        /// </summary>
        private static void PopUpFooterLabelTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            XPopUpMsg popup = (XPopUpMsg)bindable;

            if (newValue != null)
            {
                popup.PopUpFooterLabel.IsVisible = true;
            }
        }

        public string PopUpFooterLabelText
        {
            get { return (string)GetValue(PopUpFooterLabelTextProperty); }
            set { SetValue(PopUpFooterLabelTextProperty, value); }
        }

        public static BindableProperty PopUpFooterImageSrcProperty
            = BindableProperty.Create(
                propertyName: nameof(PopUpFooterImageSrc),
                returnType: typeof(ImageSource),
                declaringType: typeof(XPopUpMsg),
                defaultValue: default(ImageSource),
                propertyChanged: PopUpFooterImageSrcChanged);

        /// <summary>
        /// This sets visibility the same way as the footer label, so any non-null assignment
        /// leaves the image visible.
        /// </summary>
        private static void PopUpFooterImageSrcChanged(BindableObject bindable, object oldValue, object newValue)
        {
            XPopUpMsg popup = (XPopUpMsg)bindable;

            if (newValue != null)
            {
                popup.PopUpFooterImage.IsVisible = true;
            }
        }

        public ImageSource PopUpFooterImageSrc
        {
            get { return (ImageSource)GetValue(PopUpFooterImageSrcProperty); }
            set { SetValue(PopUpFooterImageSrcProperty, value); }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// BindingContext must point to this page after InitializeComponent so that the XAML
        /// bindings resolve against the page's own properties and notifications.
        /// </summary>
        public XPopUpMsg()
        {
            InitializeComponent();
            BindingContext = this;
            

        }

        #endregion

        #region Events

        /// <summary>
        /// When BackgroundClickedCommand is set, it runs with this page as its parameter and the
        /// page is not popped here, so the command decides whether to close it. Otherwise the
        /// connection flag is cleared before the animated pop.
        /// </summary>
        async void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            if (BackgroundClickedCommand != null)
            {
                BackgroundClickedCommand.Execute(this);
            }
            else
            {
                ApplicationProperties.HasConnectionPopup = false;
                await PopupNavigation.Instance.PopAsync(true);
            }
        }
        
        /// <summary>
        /// Clearing the flag stops the timer, because its next tick returns false. That tick still
        /// checks ConnectedLabelVisibility first, so it can queue one last shake.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            this.isAnimating = false;
        }
        /// <summary>
        /// The flag is set before the timer starts, so the first tick's return value keeps it
        /// repeating. Every appearance starts a new timer.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            this.isAnimating = true;
            StartAnimationMethod();

        }
        /// <summary>
        /// The first tick fires one second after the start and then once a second. The animation is
        /// posted to the main thread because it changes views.
        /// </summary>
        private void StartAnimationMethod()
        {
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                if (!ConnectedLabelVisibility)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await this.AnimatePopUpAsync();
                    });
                }

                // Returning false ends the Device.StartTimer loop; true schedules the next tick.
                return this.isAnimating;
            });
        }

        /// <summary>
        /// TranslateTo moves to absolute X offsets, not relative ones: -7, 7, -5, 5, -1, 1, each
        /// over 50 ms. That gives a shrinking shake of 6 × 50 = 300 ms per image, ending at X = 1
        /// rather than 0. For a badge popup, the badge shakes first and PopUpImage shakes after it,
        /// about 600 ms in all, which is inside the one-second tick interval.
        /// </summary>
        private async Task AnimatePopUpAsync()
        {

            // The duration in milliseconds for each TranslateTo step.
            uint timeout = 50;
            if (IsBadgePopup)
            {
                await BadgePopUpImage.TranslateTo(-7, 0, timeout);
                await BadgePopUpImage.TranslateTo(7, 0, timeout);
                await BadgePopUpImage.TranslateTo(-5, 0, timeout);
                await BadgePopUpImage.TranslateTo(5, 0, timeout);
                await BadgePopUpImage.TranslateTo(-1, 0, timeout);
                await BadgePopUpImage.TranslateTo(1, 0, timeout);
            }
            await PopUpImage.TranslateTo(-7, 0, timeout);
            await PopUpImage.TranslateTo(7, 0, timeout);
            await PopUpImage.TranslateTo(-5, 0, timeout);
            await PopUpImage.TranslateTo(5, 0, timeout);
            await PopUpImage.TranslateTo(-1, 0, timeout);
            await PopUpImage.TranslateTo(1, 0, timeout);

        }

        /// <summary>
        /// Same logic as TapGestureRecognizer_Tapped; a change to how a tap dismisses the popup has
        /// to be made in both handlers.
        /// </summary>
        async void BG_Tapped(System.Object sender, System.EventArgs e)
        {

            if (BackgroundClickedCommand != null)
            {
                BackgroundClickedCommand.Execute(this);
            }
            else
            {
                ApplicationProperties.HasConnectionPopup = false;
                await PopupNavigation.Instance.PopAsync(true);
            }
        }

        /// <summary>
        /// With a command set, returning true marks the back press as handled, so the base
        /// dismissal does not run and the command controls closing. Without a command, the base
        /// behavior applies, and unlike the tap handlers, HasConnectionPopup is not reset here.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (BackgroundClickedCommand != null)
            {
                BackgroundClickedCommand.Execute(this);
                
                return true;
            }
            return base.OnBackButtonPressed();
        }

        #endregion

    }
}
