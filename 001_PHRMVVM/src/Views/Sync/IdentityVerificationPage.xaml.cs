/*
 * Drives a four-digit code entry page for identity verification inside a two-step wizard. On
 * Android, a message carrying the code fills the four boxes, closes any open popup and runs the
 * view model's verify command. On iOS, each box passes focus to the next once it holds text. The
 * first three boxes ask the view model to recheck the main button on each change. The back button
 * is routed to the view model's back command.
 */
using PHR_MVVM.CustomComponents.XWizard;
using PHR_MVVM.ViewModels.Sync;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Sync
{
    /// <summary>
    /// Page to present Confirmation For Identity Right.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IdentityVerificationPage : ContentPage
    {
        public IdentityVerificationPageViewModel vm;
        public IdentityVerificationPage()
        {
            InitializeComponent();
            // BindingContext is read only after InitializeComponent, which loads the XAML that can
            // set it; the cast view model is then reused by the message handler and the back
            // button.
            vm = (IdentityVerificationPageViewModel)BindingContext;
        }

        protected override void OnDisappearing()
        {
            // The unsubscribe is limited to Android so that it matches the Android-only subscribe
            // in OnAppearing.
            if (Device.RuntimePlatform == Device.Android)
                MessagingCenter.Unsubscribe<string>(this, "RecievedOtp");
            base.OnDisappearing();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // OnDisappearing unsubscribes, so the subscription is made again on every appearance.
            if (Device.RuntimePlatform == Device.Android)
            {
                // Subscribe to the MessagingCenter
                MessagingCenter.Subscribe<string>(this, "RecievedOtp", async (message) =>
                {
                    // The message must hold at least four characters, one per box; for "4821" the
                    // boxes get 4, 8, 2 and 1, and any further characters are ignored.
                    FirstNumber.Text = message[0].ToString();
                    SecondNumber.Text = message[1].ToString();
                    ThirdNumber.Text = message[2].ToString();
                    ForthNumber.Text = message[3].ToString();
                    // With the null-conditional, a null popup stack compares as false, so PopAsync
                    // is only awaited when at least one popup is open.
                    if (PopupNavigation.Instance.PopupStack?.Count > 0)
                    {
                        await PopupNavigation.Instance.PopAsync();
                    }
                    // Runs only after all four boxes are filled and any popup is closed.
                    vm.VerifyCodeCommand.Execute();
                });
            }

            // The list is rebuilt on every appearance, with the hospital file step first and the
            // sync file step second.
            Wizard.ItemsSource = new System.Collections.Generic.List<XWizardItemModel>
            {
                new XWizardItemModel{XWizar_ItemImgSrc="synchospitalsicon.png",XWizar_ItemLabel=CustomActions.Common.Translation.Resx.Resource.HospitalFile},
                new XWizardItemModel{XWizar_ItemImgSrc="SyncIcon.png",XWizar_ItemLabel=CustomActions.Common.Translation.Resx.Resource.SyncFile}
            };
        }
        private void patientNumberXAML_EntryTextChanged(object sender, EventArgs e)
        {
            // Focus leaves the patient number entry only when the button status check returns
            // true.
            if (BindingContext != null)
                if ((BindingContext as IdentityVerificationPageViewModel).CheckMainButtonStatus())
                    patientNumberXAML.Unfocus();
        }

        /// <summary>
        /// When the text shrinks, the new text is returned as is; otherwise one character is
        /// removed at the position of the old text within the new. For old "5" and new "75",
        /// IndexOf gives 1 and the result is "7".
        /// </summary>
        string NewTextOnly(TextChangedEventArgs e)
        {
            string newValue = e?.NewTextValue;
            string oldValue = e?.OldTextValue;

            // calculate the index
            if (oldValue.Length > newValue.Length)
                return newValue;
            int index = newValue.IndexOf(oldValue);
            return newValue.Remove(index, 1);
        }
        private void FirstNumber_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            if (BindingContext != null)
                (BindingContext as IdentityVerificationPageViewModel).CheckMainButtonStatus();

            if (Device.RuntimePlatform == Device.iOS)
            {
                if (!string.IsNullOrEmpty(FirstNumber.Text))
                    SecondNumber.Focus();
            }
        }
        private void SecondNumber_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            if (BindingContext != null)
                (BindingContext as IdentityVerificationPageViewModel).CheckMainButtonStatus();

            if (Device.RuntimePlatform == Device.iOS)
            {
                if (!string.IsNullOrEmpty(SecondNumber.Text))
                    ThirdNumber.Focus();
            }
        }
        private void ThirdNumber_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            if (BindingContext != null)
                (BindingContext as IdentityVerificationPageViewModel).CheckMainButtonStatus();
            
            if (Device.RuntimePlatform == Device.iOS)
            {
                if (!string.IsNullOrEmpty(ThirdNumber.Text))
                    ForthNumber.Focus();
            }
        }
        /// <summary>
        /// Unlike the other boxes, this one makes no button status check; on iOS it gives up focus
        /// once filled, which ends the focus chain.
        /// </summary>
        private void FourthNumber_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                if (!string.IsNullOrEmpty(ForthNumber.Text))
                    ForthNumber.Unfocus();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            vm.BackCommand.Execute(null);
            // Returning true marks the press as handled, so the default back navigation does not
            // run.
            return true;
        }
    }
}
