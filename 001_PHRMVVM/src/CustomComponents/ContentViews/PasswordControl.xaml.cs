/*
 * Wraps a masked text entry in a frame with a show/hide icon, and exposes the typed text and an
 * error message as two-way bindable properties. Focus, unfocus, text changes and icon clicks each
 * call CheckErrorMsg, which picks the frame border colour from ErrorMsg first and otherwise from
 * focus state. The icon glyph itself records whether the text is visible, so the click and focus
 * handlers read it instead of a field. On iOS, text changes go through a small state machine on
 * IsPasswordCleared that can undo edits by writing back to PasswordValue.
 */
using System;
using PHR_MVVM.Theme;
using Prism;
using Xamarin.Forms;

namespace PHR_MVVM.CustomComponents.ContentViews
{
    public partial class PasswordControl : ContentView
    {

        /// <summary>
        /// Two-way by default, so when the handlers below assign PasswordValue, the value flows
        /// back to whatever is bound to it.
        /// </summary>
        public static readonly BindableProperty PasswordValueProperty = BindableProperty.Create(
propertyName: "PasswordValue",
returnType: typeof(string),
declaringType: typeof(PasswordControl),
defaultValue: string.Empty,
defaultBindingMode: BindingMode.TwoWay);

        public string PasswordValue
        {
            get { return (string)GetValue(PasswordValueProperty); }
            set { SetValue(PasswordValueProperty, value); }
        }


        /// <summary>
        /// No change callback is registered, so setting ErrorMsg alone does not recolour the border
        /// until the next focus, text or click event.
        /// </summary>
        public static readonly BindableProperty ErrorMsgProperty = BindableProperty.Create(
 propertyName: "ErrorMsg",
 returnType: typeof(string),
 declaringType: typeof(PasswordControl),
 defaultValue: string.Empty,
 defaultBindingMode: BindingMode.TwoWay);

        public string ErrorMsg
        {
            get { return (string)GetValue(ErrorMsgProperty); }
            set { SetValue(ErrorMsgProperty, value); }
        }
        public PasswordControl()
        {
            InitializeComponent();
            // The true, false, true sequence ends with masking on; the same sequence appears in
            // the hide branch and in Android focus handling, so keep all three alike.
            PasswordEntry.IsPassword = true;
            PasswordEntry.IsPassword = false;
            PasswordEntry.IsPassword = true;
        }
        void PasswordIcon_Clicked(object sender, EventArgs e)
        {
            CheckErrorMsg();
            // The eye glyph means the text is masked; each click swaps the glyph and the masking
            // together.
            if (ShowOrHidePasswordIcon.Text == FACodes.eye)
            {
                ShowOrHidePasswordIcon.Text = FACodes.eye_slash;
                PasswordEntry.IsPassword = false;
                // Showing the text sets its colour, while hiding leaves whatever colour was last
                // set.
                PasswordEntry.TextColor = (Color)Prism.PrismApplicationBase.Current.Resources["OceanBlueColor"];
            }
            else
            {
                ShowOrHidePasswordIcon.Text = FACodes.eye;
                PasswordEntry.IsPassword = true;
                PasswordEntry.IsPassword = false;
                PasswordEntry.IsPassword = true;
            }
        }
        void PasswordEntry_Focused(object sender, FocusEventArgs e)
        {
            // The masking sequence is reapplied only on Android, and only while the text is
            // masked.
            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android
                && ShowOrHidePasswordIcon.Text == FACodes.eye)
            {
                PasswordEntry.IsPassword = true;
                PasswordEntry.IsPassword = false;
                PasswordEntry.IsPassword = true;
            }
            CheckErrorMsg();
            PasswordEntry.TextColor = (Color)Prism.PrismApplicationBase.Current.Resources["OceanBlueColor"];           

        }
        void PasswordEntry_Unfocused(object sender, FocusEventArgs e)
        {
            CheckErrorMsg();
            PasswordEntry.TextColor = (Color)Prism.PrismApplicationBase.Current.Resources["CodeColor"];
        }
        private bool IsPasswordCleared = false;
        private void CheckErrorMsg()
        {
            // A non-empty error takes precedence over focus colouring, so the border shows the
            // error colour even while focused.
            if (!String.IsNullOrEmpty(ErrorMsg))
            {
                FramePassword.BorderColor = (Color)Prism.PrismApplicationBase.Current.Resources["ErrorColor"];
            }
            else
            {
                CheckIsFocusedEntryOrNot();
            }
        }
        void CheckIsFocusedEntryOrNot()
        {
            if (PasswordEntry.IsFocused)
            {
                FramePassword.BorderColor = (Color)Prism.PrismApplicationBase.Current.Resources["OceanBlueColor"];
            }
            else
            {
                FramePassword.BorderColor = (Color)Prism.PrismApplicationBase.Current.Resources["FrameColor"];
            }
        }
        private void PasswordEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            CheckErrorMsg();
            if (Device.RuntimePlatform == Device.iOS)
            {

                // While the flag is unset, iOS edits that would wipe a longer text, or start it from
                // empty, are undone; the first character typed into an empty field is reverted and
                // sets the flag instead of being kept.
                if (!IsPasswordCleared)
                {
                    // An empty new value after more than one character restores the previous text,
                    // so a sudden wipe of the field is reverted rather than written to the bound value.
                    if (e.NewTextValue == "" && e.OldTextValue?.Length > 1)
                    {
                        PasswordValue = e.OldTextValue;
                        return;
                    }
                    // Example: the old value is "" and the user types "a", so the new value is
                    // "a"; PasswordValue is set back to "" and the flag is set. The next non-empty
                    // new value reaches the else branch, where it is written and the flag is
                    // cleared.
                    if (e.OldTextValue == "")
                    {
                        if (e.NewTextValue?.Length == 1)
                        {
                            PasswordValue = e.OldTextValue;
                            IsPasswordCleared = true;
                            return;
                        }
                    }
                }
                else
                {
                    // Empty values are ignored here, so the flag stays set until a non-empty value
                    // arrives.
                    if (!string.IsNullOrEmpty(e.NewTextValue))
                    {
                        PasswordValue = e.NewTextValue;
                        IsPasswordCleared = false;
                    }
                }
            }
        }
    }
}
