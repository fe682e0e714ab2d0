/*
 * A dialog-style popup page offers bindable properties for a title and body text, an image's
 * width, height, horizontal offset and source, and a cancel command. Each CLR property only wraps
 * GetValue and SetValue on its static BindableProperty, so a value set in code, in XAML or through
 * a binding ends up in one store. Every registration passes propertyChanged: null, which means a
 * change runs no custom logic and only updates bindings. Two-way binding is the default, so
 * updates made on the page side reach the view model without any mode declared in markup. The
 * constructor only loads the compiled XAML.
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
            BindableProperty.Create(nameof(PopupTitle), typeof(string), typeof(DialogPopupWithCornerImage), defaultValue: string.Empty, 
                propertyChanged: null, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// An unset title reads as an empty string, never null, because of the registered default.
        /// </summary>
        public string PopupTitle
        {
            get { return (string)GetValue(PopupTitleProperty); }
            set { SetValue(PopupTitleProperty, value); }
        }

      
        /// <summary>
        /// Dialog Body
        /// </summary>
        public static readonly BindableProperty PopupBodyProperty = 
            BindableProperty.Create(nameof(PopupBody), typeof(string), typeof(DialogPopupWithCornerImage), defaultValue: string.Empty, 
                propertyChanged: null, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// An unset body reads as an empty string, never null, so bound labels show nothing rather
        /// than failing.
        /// </summary>
        public string PopupBody
        {
            get { return (string)GetValue(PopupBodyProperty); }
            set { SetValue(PopupBodyProperty, value); }
        }

        /// <summary>
        /// Defaults to 150; with no change callback, a new value matters only where the markup
        /// binds to it.
        /// </summary>
        public static readonly BindableProperty ImageWidthProperty =
            BindableProperty.Create(nameof(ImageWidth), typeof(int), typeof(DialogPopupWithCornerImage), defaultValue: 150,
                propertyChanged: null, defaultBindingMode: BindingMode.TwoWay);

        public int ImageWidth
        {
            get { return (int)GetValue(ImageWidthProperty); }
            set { SetValue(ImageWidthProperty, value); }
        }

        /// <summary>
        /// Defaults to 150, which matches the width so an unconfigured image area is square.
        /// </summary>
        public static readonly BindableProperty ImageHeightProperty =
            BindableProperty.Create(nameof(ImageHeight), typeof(int), typeof(DialogPopupWithCornerImage), defaultValue: 150,
                propertyChanged: null, defaultBindingMode: BindingMode.TwoWay);

        public int ImageHeight
        {
            get { return (int)GetValue(ImageHeightProperty); }
            set { SetValue(ImageHeightProperty, value); }
        }

        /// <summary>
        /// Defaults to 0, so the offset is left unchanged until a value is set or bound.
        /// </summary>
        public static readonly BindableProperty ImageTranslateXProperty =
            BindableProperty.Create(nameof(ImageTranslateX), typeof(int), typeof(DialogPopupWithCornerImage), defaultValue: 0,
                propertyChanged: null, defaultBindingMode: BindingMode.TwoWay);

        public int ImageTranslateX
        {
            get { return (int)GetValue(ImageTranslateXProperty); }
            set { SetValue(ImageTranslateXProperty, value); }
        }

        /// <summary>
        /// Unlike the text properties, this defaults to null rather than an empty string.
        /// </summary>
        public static readonly BindableProperty ImageSourceProperty =
            BindableProperty.Create(nameof(ImageSource), typeof(string), typeof(DialogPopupWithCornerImage), defaultValue: null,
                propertyChanged: null, defaultBindingMode: BindingMode.TwoWay);

        public string ImageSource
        {
            get { return (string)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        /// <summary>
        /// Two-way binding here lets the page hand a command back to the source as well as receive
        /// one.
        /// </summary>
        public static readonly BindableProperty CancelButtonCommandProperty = 
            BindableProperty.Create(nameof(CancelButtonCommand), typeof(DelegateCommand), typeof(PopupDialog), defaultValue: null,
                propertyChanged: null, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Cancel button command
        /// </summary>
        public DelegateCommand CancelButtonCommand
        {
            // This returns null when nothing is bound, so any caller must guard against null
            // before calling Execute.
            get { return (DelegateCommand)GetValue(CancelButtonCommandProperty); }
            set { SetValue(CancelButtonCommandProperty, value); }
        }


        public DialogPopupWithCornerImage()
        {
            // Loads the compiled XAML that the XamlCompilation attribute requests, and no other
            // setup happens in the constructor.
            InitializeComponent();
        }
    }
}
