using Prism.Commands;
using Rg.Plugins.Popup.Pages;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents.Popups
{
    /// <summary>
    /// The new-version popup: an image, a title, a message, the update button and, when the app
    /// can still be used without updating, a close icon and a "later" button.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Update_PopupDialog : PopupPage
    {
        public static readonly BindableProperty PopupDialogTitleProperty =
            BindableProperty.Create(nameof(PopupDialogTitle), typeof(string), typeof(Update_PopupDialog), string.Empty);
        public string PopupDialogTitle
        {
            get { return (string)GetValue(PopupDialogTitleProperty); }
            set { SetValue(PopupDialogTitleProperty, value); }
        }

        public static readonly BindableProperty MsgBodyProperty =
            BindableProperty.Create(nameof(MsgBody), typeof(string), typeof(Update_PopupDialog), string.Empty);
        public string MsgBody
        {
            get { return (string)GetValue(MsgBodyProperty); }
            set { SetValue(MsgBodyProperty, value); }
        }

        public static readonly BindableProperty ActionButtonTextProperty =
            BindableProperty.Create(nameof(ActionButtonText), typeof(string), typeof(Update_PopupDialog), string.Empty);
        public string ActionButtonText
        {
            get { return (string)GetValue(ActionButtonTextProperty); }
            set { SetValue(ActionButtonTextProperty, value); }
        }

        public static readonly BindableProperty CenterImageSourceProperty =
            BindableProperty.Create(nameof(CenterImageSource), typeof(ImageSource), typeof(Update_PopupDialog));
        public ImageSource CenterImageSource
        {
            get { return (ImageSource)GetValue(CenterImageSourceProperty); }
            set { SetValue(CenterImageSourceProperty, value); }
        }

        public static readonly BindableProperty HasCloseButtonProperty =
            BindableProperty.Create(nameof(HasCloseButton), typeof(bool), typeof(Update_PopupDialog), true);
        public bool HasCloseButton
        {
            get { return (bool)GetValue(HasCloseButtonProperty); }
            set { SetValue(HasCloseButtonProperty, value); }
        }

        public static readonly BindableProperty HasCancelButtonProperty =
            BindableProperty.Create(nameof(HasCancelButton), typeof(bool), typeof(Update_PopupDialog), true);
        public bool HasCancelButton
        {
            get { return (bool)GetValue(HasCancelButtonProperty); }
            set { SetValue(HasCancelButtonProperty, value); }
        }

        public static readonly BindableProperty ActionButtonCommandProperty =
            BindableProperty.Create(nameof(ActionButtonCommand), typeof(ICommand), typeof(Update_PopupDialog));
        public ICommand ActionButtonCommand
        {
            get { return (ICommand)GetValue(ActionButtonCommandProperty); }
            set { SetValue(ActionButtonCommandProperty, value); }
        }

        public static readonly BindableProperty CancelButtonCommandProperty =
            BindableProperty.Create(nameof(CancelButtonCommand), typeof(ICommand), typeof(Update_PopupDialog));
        public ICommand CancelButtonCommand
        {
            get { return (ICommand)GetValue(CancelButtonCommandProperty); }
            set { SetValue(CancelButtonCommandProperty, value); }
        }

        public static readonly BindableProperty PopUpBackButtonCommandProperty =
            BindableProperty.Create(nameof(PopUpBackButtonCommand), typeof(DelegateCommand<object>), typeof(Update_PopupDialog));
        public DelegateCommand<object> PopUpBackButtonCommand
        {
            get { return (DelegateCommand<object>)GetValue(PopUpBackButtonCommandProperty); }
            set { SetValue(PopUpBackButtonCommandProperty, value); }
        }

        public Update_PopupDialog()
        {
            InitializeComponent();
            if (CustomActions.Common.Cache.ApplicationProperties.Language == "ar")
                FlowDirection = FlowDirection.RightToLeft;
        }

        /// <summary>
        /// With a back command set, the back button runs it and the popup stays open (a forced update can't be dismissed).
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (PopUpBackButtonCommand != null)
            {
                PopUpBackButtonCommand.Execute(this);
                return true;
            }
            return base.OnBackButtonPressed();
        }
    }
}
