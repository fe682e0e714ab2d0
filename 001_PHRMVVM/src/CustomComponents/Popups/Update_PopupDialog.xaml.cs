using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents.Popups
{
    /// <summary>
    /// The new-version popup: an image, a title, a message, the update button and, when the app
    /// can still be used without updating, a close icon and a "later" button. Title, message,
    /// buttons and back command are PopupDialog's; with a back command set, the back button runs
    /// it and the popup stays open (a forced update can't be dismissed).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Update_PopupDialog : PopupDialog
    {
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

        public Update_PopupDialog() : base(withOwnMarkup: true)
        {
            InitializeComponent();
        }
    }
}
