using Rg.Plugins.Popup.Pages;
using Syncfusion.XForms.Buttons;
using System.Windows.Input;
using Xamarin.Forms;

namespace PHR_MVVM.CustomComponents.Popups
{
    public partial class QueueNumberPopup : PopupPage
    {
        /// <summary>
        /// Every property here is a plain auto-property that raises no change notification, so
        /// values must be set before the page is shown; the initializer in the view model does
        /// this.
        /// </summary>
        public string PopUpTitle { get; set; }
        public string PopUpMsg { get; set; }
        public string CloseBtnText { get; set; }
        public string ViewQueueBtnText { get; set; }
        public bool ViewQueueBtnVisibility { get; set; }
        public ImageSource PopUpImageSrc { get; set; }
        public Command PopUpCloseBtnCommand { get; set; }
        public Command PopUpViewBtnCommand { get; set; }
        public ICommand BackgroundClickedCommand { get; set; }
        public bool IsServed { get; set; }
        public QueueNumberPopup()
        {
            InitializeComponent();
            // The page is its own binding context, so the XAML binds straight to the properties
            // above.
            this.BindingContext = this;
        }

        /// <summary>
        /// Each handler shades only its own border view while its radio button is checked and
        /// resets it to white when unchecked.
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
