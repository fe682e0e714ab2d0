/*
 * A popup page exposes its title, body text, image size, image offset, image source and cancel
 * command as bindable properties, so a caller or view model can configure the dialog through data
 * binding. Each property is a thin CLR wrapper that reads and writes its BindableProperty through
 * GetValue and SetValue, so both routes hold one shared value. Every property defaults to two-way
 * binding, which lets changes made on the page flow back to the bound source. None has a change
 * callback, so a new value acts only through what the markup binds to it.
 */
using Prism.Commands;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents.Popups
{
    /// <summary>
    /// xaml to show popup dialog
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DialogPopupWithCornerImage : PopupPage
    {
        /// <summary>
        /// dialog title
        /// </summary>
        public static readonly BindableProperty PopupTitleProperty = 
            BindableProperty.Create(nameof(PopupTitle), typeof(string), typeof(DialogPopupWithCornerImage), defaultValue: string.Empty, defaultBindingMode: BindingMode.TwoWay);

        public string PopupTitle
        {
            get { return (string)GetValue(PopupTitleProperty); }
            // Setting this raises a property change, which pushes the new title to anything bound
            // to it.
            set { SetValue(PopupTitleProperty, value); }
        }

      
        /// <summary>
        /// Dialog Body
        /// </summary>
        public static readonly BindableProperty PopupBodyProperty = 
            BindableProperty.Create(nameof(PopupBody), typeof(string), typeof(DialogPopupWithCornerImage), defaultValue: string.Empty, defaultBindingMode: BindingMode.TwoWay);

        public string PopupBody
        {
            get { return (string)GetValue(PopupBodyProperty); }
            set { SetValue(PopupBodyProperty, value); }
        }

        /// <summary>
        /// Defaults to 150 when nothing is set or bound, and ImageHeightProperty uses the same
        /// default.
        /// </summary>
        public static readonly BindableProperty ImageWidthProperty =
            BindableProperty.Create(nameof(ImageWidth), typeof(int), typeof(DialogPopupWithCornerImage), defaultValue: 150, defaultBindingMode: BindingMode.TwoWay);

        public int ImageWidth
        {
            // The (int) cast assumes the stored value is an int, which the property's declared
            // type enforces for values set through SetValue.
            get { return (int)GetValue(ImageWidthProperty); }
            set { SetValue(ImageWidthProperty, value); }
        }

        public static readonly BindableProperty ImageHeightProperty =
            BindableProperty.Create(nameof(ImageHeight), typeof(int), typeof(DialogPopupWithCornerImage), defaultValue: 150, defaultBindingMode: BindingMode.TwoWay);

        public int ImageHeight
        {
            get { return (int)GetValue(ImageHeightProperty); }
            set { SetValue(ImageHeightProperty, value); }
        }

        /// <summary>
        /// Defaults to 0, unlike the 150 used for the width and height.
        /// </summary>
        public static readonly BindableProperty ImageTranslateXProperty =
            BindableProperty.Create(nameof(ImageTranslateX), typeof(int), typeof(DialogPopupWithCornerImage), defaultValue: 0, defaultBindingMode: BindingMode.TwoWay);

        public int ImageTranslateX
        {
            get { return (int)GetValue(ImageTranslateXProperty); }
            set { SetValue(ImageTranslateXProperty, value); }
        }

        /// <summary>
        /// The image is held as a string rather than an ImageSource object, and it is null until
        /// set or bound.
        /// </summary>
        public static readonly BindableProperty ImageSourceProperty =
            BindableProperty.Create(nameof(ImageSource), typeof(string), typeof(DialogPopupWithCornerImage), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);

        public string ImageSource
        {
            get { return (string)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        public static readonly BindableProperty CancelButtonCommandProperty = 
            BindableProperty.Create(nameof(CancelButtonCommand), typeof(DelegateCommand), typeof(PopupDialog), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Cancel button command
        /// </summary>
        public DelegateCommand CancelButtonCommand
        {
            // This stays null until a command is set or bound, so any code that calls it directly
            // must check for null first.
            get { return (DelegateCommand)GetValue(CancelButtonCommandProperty); }
            set { SetValue(CancelButtonCommandProperty, value); }
        }


        public DialogPopupWithCornerImage()
        {
            // Builds the visual tree from the XAML that the XamlCompilation attribute compiles at
            // build time.
            InitializeComponent();
        }
    }
}
