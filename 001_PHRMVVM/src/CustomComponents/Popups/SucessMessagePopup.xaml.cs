/*
 * Shows a popup page with a title, a message, an optional image and two buttons (close and
 * booking). A caller sets or binds the texts, colors, close-button style and the two button
 * commands before pushing the page with Rg.Plugins.Popup. Those values live in BindableProperties.
 * The two button visibility flags are plain per-instance fields that raise change notification
 * themselves. Only the image source has a change callback, and it shows or hides the image
 * element. Background taps, the Android back button and the close button each run a
 * caller-supplied command when one is set, and otherwise pop the top popup off the popup
 * navigation stack.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using System.Windows.Input;
using Rg.Plugins.Popup.Services;
using CustomActions.Common.Cache;

namespace PHR_MVVM.CustomComponents.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SucessMessagePopup : PopupPage
    {
        /// <summary>
        /// Per instance, so each popup starts with both buttons visible.
        /// </summary>
        private bool closeBtnVisibility = true;
        private bool bookingBtnVisibility = true;

        /// <summary>
        /// Setting this to false hides the close button on this popup only.
        /// </summary>
        public bool CloseBtnVisibility
        {
            get => closeBtnVisibility;
            // Not backed by a BindableProperty, so it can be assigned from code but cannot itself
            // be the target of a binding.
            set
            {
                closeBtnVisibility = value;
                // With no argument, OnPropertyChanged takes the caller member name, here
                // CloseBtnVisibility, so elements bound to it re-read the value; it fires even
                // when the new value equals the old one.
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Plain CLR property like CloseBtnVisibility: set it from code, and its setter notifies
        /// bindings under the name BookingBtnVisibility without checking whether the value changed.
        /// </summary>
        public bool BookingBtnVisibility
        {
            get => bookingBtnVisibility;
            set
            {
                bookingBtnVisibility = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// TwoWay by default, so a view-model binding also receives sources assigned directly on
        /// the popup; the callback keeps the image element's visibility in step with the value.
        /// </summary>
        public static BindableProperty PopUpImageSrcProperty =
                BindableProperty.Create(propertyName: "PopUpImageSrc",
                                    returnType: typeof(ImageSource),
                                    declaringType: typeof(SucessMessagePopup),
                                    defaultValue: null,
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: PopUpImageSrcPropertyChanged);

        /// <summary>
        /// Xamarin invokes this only when the stored value changes, so the initial null default
        /// never triggers it and the image element keeps its XAML visibility until a source is
        /// first assigned. Example: assign a source and the image shows; set null again and it
        /// hides.
        /// </summary>
        private static void PopUpImageSrcPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var popup = (SucessMessagePopup)bindable;
            // Visibility depends only on null versus non-null, so any non-null ImageSource keeps
            // the image visible even if it loads nothing.
            if (newValue == null)
            {
                popup.PopUpImage.IsVisible = false;
            }
            else
            {
                popup.PopUpImage.IsVisible = true;
            }

        }

        public ImageSource PopUpImageSrc
        {
            get => (ImageSource)GetValue(PopUpImageSrcProperty);
            set => SetValue(PopUpImageSrcProperty, value);
        }

        /// <summary>
        /// TwoWay like the other properties here, so a bound view model sees message text set
        /// directly on the popup.
        /// </summary>
        public static BindableProperty PopUpMsgProperty =
                BindableProperty.Create(propertyName: "PopUpMsg",
                                    returnType: typeof(string),
                                    declaringType: typeof(SucessMessagePopup),
                                    defaultValue: string.Empty,
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: null);

        public string PopUpMsg
        {
            get => (string)GetValue(PopUpMsgProperty);
            set => SetValue(PopUpMsgProperty, value);
        }

        /// <summary>
        /// The default color is parsed once when the static field is initialized and shared by
        /// every instance; assigning PopUpMsgColor overrides it for one popup only.
        /// </summary>
        public static BindableProperty PopUpMsgColorProperty =
                BindableProperty.Create(propertyName: "PopUpMsgColor",
                                    returnType: typeof(Color),
                                    declaringType: typeof(SucessMessagePopup),
                                    defaultValue: Color.FromHex("#344154"),
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: null);

        public Color PopUpMsgColor
        {
            get => (Color)GetValue(PopUpMsgColorProperty);
            set => SetValue(PopUpMsgColorProperty, value);
        }
        public static BindableProperty PopUpTitleProperty =
                BindableProperty.Create(propertyName: "PopUpTitle",
                                    returnType: typeof(string),
                                    declaringType: typeof(SucessMessagePopup),
                                    defaultValue: string.Empty,
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: null);

        public string PopUpTitle
        {
            get => (string)GetValue(PopUpTitleProperty);
            set => SetValue(PopUpTitleProperty, value);
        }

        /// <summary>
        /// Separate from PopUpMsgColor, so the title and the message can be colored independently;
        /// both fall back to their own fixed defaults.
        /// </summary>
        public static BindableProperty PopUpTitleColorProperty =
                BindableProperty.Create(propertyName: "PopUpTitleColor",
                                    returnType: typeof(Color),
                                    declaringType: typeof(SucessMessagePopup),
                                    defaultValue: Color.FromHex("#333333"),
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: null);

        public Color PopUpTitleColor
        {
            get => (Color)GetValue(PopUpTitleColorProperty);
            set => SetValue(PopUpTitleColorProperty, value);
        }

        /// <summary>
        /// Text for the booking button, whose visibility is controlled separately by
        /// BookingBtnVisibility.
        /// </summary>
        public static BindableProperty BookingBtnTextProperty =
               BindableProperty.Create(propertyName: "BookingBtnText",
                                   returnType: typeof(string),
                                   declaringType: typeof(SucessMessagePopup),
                                   defaultValue: string.Empty,
                                   defaultBindingMode: BindingMode.TwoWay,
                                   propertyChanged: null);

        public string BookingBtnText
        {
            get => (string)GetValue(BookingBtnTextProperty);
            set => SetValue(BookingBtnTextProperty, value);
        }

        public static BindableProperty CloseBtnTextProperty =
                BindableProperty.Create(propertyName: "CloseBtnText",
                                    returnType: typeof(string),
                                    declaringType: typeof(SucessMessagePopup),
                                    defaultValue: string.Empty,
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: null);

        public string CloseBtnText
        {
            get => (string)GetValue(CloseBtnTextProperty);
            set => SetValue(CloseBtnTextProperty, value);
        }

        /// <summary>
        /// The default style is read from Application.Current.Resources under the key ClosebtnStyle
        /// when this static field is first initialized, so the application and that resource must
        /// exist before this type is first used, and later edits to the resource do not change the
        /// default.
        /// </summary>
        public static BindableProperty CloseBtnStyleProperty =
                BindableProperty.Create(propertyName: "CloseBtnStyle",
                                    returnType: typeof(Style),
                                    declaringType: typeof(SucessMessagePopup),
                                    defaultValue: (Style)Application.Current.Resources["ClosebtnStyle"],
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: null);

        public Style CloseBtnStyle
        {
            get => (Style)GetValue(CloseBtnStyleProperty);
            set => SetValue(CloseBtnStyleProperty, value);
        }

        /// <summary>
        /// No handler in this class executes this command; unlike PopUpCloseBtnCommand it plays no
        /// part in how the popup is dismissed.
        /// </summary>
        public static BindableProperty PopUpBookingBtnCommandProperty =
                BindableProperty.Create(propertyName: "PopUpBookingBtnCommand",
                                    returnType: typeof(ICommand),
                                    declaringType: typeof(SucessMessagePopup),
                                    defaultValue: null,
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: null);

        public ICommand PopUpBookingBtnCommand
        {
            get => (ICommand)GetValue(PopUpBookingBtnCommandProperty);
            set => SetValue(PopUpBookingBtnCommandProperty, value);
        }

        /// <summary>
        /// When set, ClosePopup_Tapped executes it with the popup as its parameter instead of
        /// popping, so the command becomes responsible for closing the page.
        /// </summary>
        public static BindableProperty PopUpCloseBtnCommandProperty =
                BindableProperty.Create(propertyName: "PopUpCloseBtnCommand",
                                    returnType: typeof(ICommand),
                                    declaringType: typeof(SucessMessagePopup),
                                    defaultValue: null,
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: null);

        public ICommand PopUpCloseBtnCommand
        {
            get => (ICommand)GetValue(PopUpCloseBtnCommandProperty);
            set => SetValue(PopUpCloseBtnCommandProperty, value);
        }

        public static BindableProperty IsActionBtnVisibleProperty =
                BindableProperty.Create(propertyName: "IsActionBtnVisible",
                                    returnType: typeof(bool),
                                    declaringType: typeof(SucessMessagePopup),
                                    defaultValue: null,
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: null);

        public bool IsActionBtnVisible
        {
            get => (bool)GetValue(IsActionBtnVisibleProperty);
            set => SetValue(IsActionBtnVisibleProperty, value);
        }

        public SucessMessagePopup()
        {
            InitializeComponent();

            // Case-sensitive comparison with "ar", made once here, so changing
            // ApplicationProperties.Language later leaves an already created popup's direction
            // unchanged.
            if (ApplicationProperties.Language == "ar")
            {
                this.FlowDirection = FlowDirection.RightToLeft;
            }
        }

        /// <summary>
        /// BackgroundClickedCommand receives this popup as its parameter and takes over closing.
        /// Without it, PopAsync removes the most recently pushed popup, which is this page only if
        /// nothing was pushed above it.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Close the popup
            if (BackgroundClickedCommand != null)
            {
                BackgroundClickedCommand.Execute(this);
            }
            else
            {
                await PopupNavigation.Instance.PopAsync();
            }
        }
        /// <summary>
        /// Same logic as TapGestureRecognizer_Tapped, so whichever gesture raises it, a background
        /// tap behaves identically.
        /// </summary>
        private async void BG_Tapped(object sender, EventArgs e)
        {
            // Close the popup
            if (BackgroundClickedCommand != null)
            {
                BackgroundClickedCommand.Execute(this);
            }
            else
            {
                await PopupNavigation.Instance.PopAsync();
            }
        }

        /// <summary>
        /// Fires when Android back button tapped
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Close the popup
            if (BackgroundClickedCommand != null)
            {
                // Returning true consumes the back press, so the command alone decides whether and
                // how the popup closes.
                BackgroundClickedCommand.Execute(this);
                return true;
            }

            // With no command set, the base PopupPage decides what the back press does.
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Consults PopUpCloseBtnCommand rather than BackgroundClickedCommand, so the close button
        /// can behave differently from a tap outside the popup or the back button.
        /// </summary>
        private async void ClosePopup_Tapped(object sender, EventArgs e)
        {
            if (PopUpCloseBtnCommand != null)
                PopUpCloseBtnCommand.Execute(this);
            else await PopupNavigation.Instance.PopAsync();
        }
    }
}
