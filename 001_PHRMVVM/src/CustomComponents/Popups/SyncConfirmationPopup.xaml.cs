/*
 * Shows a confirmation-style popup with a title, a message, an optional image and an action and a
 * cancel button, whose texts and commands are BindableProperties set or bound by the caller. Two
 * button visibility flags and two name strings are plain per-instance properties. A change
 * callback on the image source shows or hides the image element. Background taps and the Android
 * back button pass the popup to BackgroundClickedCommand when it is set; otherwise taps pop the
 * top popup and the back press falls to the base page. Layout flips to right-to-left at
 * construction when the cached language is "ar".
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
    public partial class SyncConfirmationPopup : PopupPage
    {
        /// <summary>
        /// Per instance, so each popup starts with both buttons visible.
        /// Only the instance whose setter ran raises PropertyChanged.
        /// </summary>
        private bool cancelBtnVisibility = true;
        private bool actionBtnVisibility = true;
        /// <summary>
        /// Plain auto-properties with no change notification, so a binding that reads them keeps
        /// the value it first saw and misses later assignments.
        /// </summary>
        public string PatientName { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// The setter notifies under the name CancelBtnVisibility through OnPropertyChanged's
        /// caller-name default, even when the value is unchanged; as a plain property it can be set
        /// from code but cannot be a binding target.
        /// </summary>
        public bool CancelBtnVisibility
        {
            get => cancelBtnVisibility;
            set
            {
                cancelBtnVisibility = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Hiding the action button here affects only this instance.
        /// </summary>
        public bool ActionBtnVisibility
        {
            get => actionBtnVisibility;
            set
            {
                actionBtnVisibility = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// TwoWay by default; assigning or clearing a source on the popup runs
        /// PopUpImageSrcPropertyChanged and also flows back to a bound view model.
        /// </summary>
        public static BindableProperty PopUpImageSrcProperty =
                BindableProperty.Create(propertyName: "PopUpImageSrc",
                                    returnType: typeof(ImageSource),
                                    declaringType: typeof(SyncConfirmationPopup),
                                    defaultValue: null,
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: PopUpImageSrcPropertyChanged);

        /// <summary>
        /// Called only after the stored value actually changes, so the null default leaves the
        /// image element at its XAML visibility. Example: null to a file source shows the image,
        /// and back to null hides it.
        /// </summary>
        private static void PopUpImageSrcPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var popup = (SyncConfirmationPopup)bindable;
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

        public static BindableProperty PopUpMsgProperty =
                BindableProperty.Create(propertyName: "PopUpMsg",
                                    returnType: typeof(string),
                                    declaringType: typeof(SyncConfirmationPopup),
                                    defaultValue: string.Empty,
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: null);

        public string PopUpMsg
        {
            get => (string)GetValue(PopUpMsgProperty);
            set => SetValue(PopUpMsgProperty, value);
        }

        public static BindableProperty PopUpTitleProperty =
                BindableProperty.Create(propertyName: "PopUpTitle",
                                    returnType: typeof(string),
                                    declaringType: typeof(SyncConfirmationPopup),
                                    defaultValue: string.Empty,
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: null);

        public string PopUpTitle
        {
            get => (string)GetValue(PopUpTitleProperty);
            set => SetValue(PopUpTitleProperty, value);
        }

        /// <summary>
        /// Label for the action button, defaulting to empty text until the caller sets it.
        /// </summary>
        public static BindableProperty ActionBtnTextProperty =
                BindableProperty.Create(propertyName: "ActionBtnText",
                                    returnType: typeof(string),
                                    declaringType: typeof(SyncConfirmationPopup),
                                    defaultValue: string.Empty,
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: null);

        public string ActionBtnText
        {
            get => (string)GetValue(ActionBtnTextProperty);
            set => SetValue(ActionBtnTextProperty, value);
        }

        public static BindableProperty CancelBtnTextProperty =
                BindableProperty.Create(propertyName: "CancelBtnText",
                                    returnType: typeof(string),
                                    declaringType: typeof(SyncConfirmationPopup),
                                    defaultValue: string.Empty,
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: null);

        public string CancelBtnText
        {
            get => (string)GetValue(CancelBtnTextProperty);
            set => SetValue(CancelBtnTextProperty, value);
        }

        /// <summary>
        /// No handler in this class executes this command; the dismissal paths here consult only
        /// BackgroundClickedCommand.
        /// </summary>
        public static BindableProperty PopUpActionBtnCommandProperty =
                BindableProperty.Create(propertyName: "PopUpActionBtnCommand",
                                    returnType: typeof(ICommand),
                                    declaringType: typeof(SyncConfirmationPopup),
                                    defaultValue: null,
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: null);

        public ICommand PopUpActionBtnCommand
        {
            get => (ICommand)GetValue(PopUpActionBtnCommandProperty);
            set => SetValue(PopUpActionBtnCommandProperty, value);
        }

        /// <summary>
        /// This class defines no cancel-button handler, so unlike the close button of the success
        /// popup, nothing here falls back to PopAsync for the cancel button.
        /// </summary>
        public static BindableProperty PopUpCancelBtnCommandProperty =
                BindableProperty.Create(propertyName: "PopUpCancelBtnCommand",
                                    returnType: typeof(ICommand),
                                    declaringType: typeof(SyncConfirmationPopup),
                                    defaultValue: null,
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: null);

        public ICommand PopUpCancelBtnCommand
        {
            get => (ICommand)GetValue(PopUpCancelBtnCommandProperty);
            set => SetValue(PopUpCancelBtnCommandProperty, value);
        }

        public SyncConfirmationPopup()
        {
            InitializeComponent();

            // Case-sensitive equality with "ar", checked once here, so a later language change
            // does not flip an open popup.
            if (ApplicationProperties.Language == "ar")
            {
                this.FlowDirection = FlowDirection.RightToLeft;
            }
        }

        /// <summary>
        /// Same as BG_Tapped: the popup is passed to BackgroundClickedCommand, or without one the
        /// most recently pushed popup is popped, which is a different page if another popup sits on
        /// top.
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
                // Returning true consumes the back press, so only the command decides whether the
                // popup closes; with no command the base page's handling applies.
                BackgroundClickedCommand.Execute(this);
                return true;
            }

            return base.OnBackButtonPressed();
        }
    }
}
