/*
 * Code-behind for a queue-number popup page, holding its command properties and four radio-button
 * handlers. Each handler shades its own border view light grey when its button becomes checked and
 * turns it back to white when unchecked.
 */
using Rg.Plugins.Popup.Pages;
using Syncfusion.XForms.Buttons;
using System.Windows.Input;
using Xamarin.Forms;

namespace PHR_MVVM.CustomComponents.Popups
{
    public partial class QueueNumberPopup : PopupPage
    {
        /// <summary>
        /// Assigned by the caller that opens the popup.
        /// </summary>
        public Command PopUpViewBtnCommand { get; set; }
        /// <summary>
        /// Set by the caller to run when the area outside the popup is tapped; the monitor queue
        /// view model uses it to close the popup.
        /// </summary>
        public ICommand BackgroundClickedCommand { get; set; }

        /// <summary>
        /// The four handlers differ only in which border view they recolour.
        /// </summary>
        private void SfRadioButton_StateChanged(object sender, RadioButtonStateChangedEventArgs e)
        {
            if (e.IsChecked == true)
                CborderView.BackgroundColor = Color.FromHex("#f6f6f8");
            else
                CborderView.BackgroundColor = Color.White;
        }

        private void SfRadioButtonDelete_StateChanged(object sender, RadioButtonStateChangedEventArgs e)
        {
            if (e.IsChecked == true)
                CdeleteBorderView.BackgroundColor = Color.FromHex("#f6f6f8");
            else
                CdeleteBorderView.BackgroundColor = Color.White;
        }

        private void SfRadioButtonAdd_StateChanged(object sender, RadioButtonStateChangedEventArgs e)
        {
            if (e.IsChecked == true)
                CborderViewAdd.BackgroundColor = Color.FromHex("#f6f6f8");
            else
                CborderViewAdd.BackgroundColor = Color.White;

        }

        private void SfRadioButtonChangeClinic_StateChanged(object sender, RadioButtonStateChangedEventArgs e)
        {
            if (e.IsChecked == true)
                CChangeClinic.BackgroundColor = Color.FromHex("#f6f6f8");
            else
                CChangeClinic.BackgroundColor = Color.White;
        }
    }
}
