/*
 * Defines a reusable hint block built on a StackLayout, exposing its label text, background
 * colour, text colour and corner radius as bindable properties so that pages can set or bind them.
 * Each public property only reads or writes its backing BindableProperty, and the constructor
 * loads the compiled XAML layout.
 */
using PHR_MVVM.Theme;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.DataTemplates.HintTemples
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HintTamplateWithCornerRadius : StackLayout
    {
        /// <summary>
        /// The default is an empty string rather than null, so an unset hint reads back as "".
        /// </summary>
        public static readonly BindableProperty HintLabelProperty = BindableProperty.Create(
                                                                     nameof(HintLabel),
                                                                     typeof(string),
                                                                     typeof(HintTamplateWithCornerRadius),
                                                                     defaultValue: string.Empty,
                                                                     BindingMode.OneWay);
        /// <summary>
        /// The background colour is typed as a string holding a hex value, not as a Color, so
        /// whatever consumes it has to convert it.
        /// </summary>
        public static readonly BindableProperty HintBackgroundColorProperty = BindableProperty.Create(
                                                                              nameof(HintBackgroundColor),
                                                                              typeof(string),
                                                                              typeof(HintTamplateWithCornerRadius),
                                                                              defaultValue: "#33fd9e29",
                                                                              BindingMode.OneWay);
        /// <summary>
        /// This is the only property declared TwoWay, so a binding on it can write changes back to
        /// its source. Its default Color is parsed once, when the static field is initialised.
        /// </summary>
        public static readonly BindableProperty HintTextColorProperty = BindableProperty.Create(
                                                                        nameof(HintTextColor),
                                                                        typeof(Color),
                                                                        typeof(HintTamplateWithCornerRadius),
                                                                        defaultValue: Color.FromHex("#344154"),
                                                                        BindingMode.TwoWay);
        /// <summary>
        /// Declared as an int, so fractional radii cannot be set; the default is 6.
        /// </summary>
        public static readonly BindableProperty HintCornerRadiusProperty = BindableProperty.Create(
                                                                           nameof(HintCornerRadius),
                                                                           typeof(int),
                                                                           typeof(HintTamplateWithCornerRadius),
                                                                           defaultValue: 6,
                                                                           BindingMode.OneWay);

        public string HintLabel
        {
            get => (string)GetValue(HintLabelProperty);
            set => SetValue(HintLabelProperty, value);
        }
        /// <summary>
        /// The getter returns the stored string unchanged, with no colour parsing or validation.
        /// </summary>
        public string HintBackgroundColor
        {
            get => (string)GetValue(HintBackgroundColorProperty);
            set => SetValue(HintBackgroundColorProperty, value);
        }
        public Color HintTextColor
        {
            get => (Color)GetValue(HintTextColorProperty);
            set => SetValue(HintTextColorProperty, value);
        }
        public int HintCornerRadius
        {
            get => (int)GetValue(HintCornerRadiusProperty);
            set => SetValue(HintCornerRadiusProperty, value);
        }

        public HintTamplateWithCornerRadius()
        {
            // InitializeComponent builds the child elements from the markup, which the
            // XamlCompilation attribute compiles at build time.
            InitializeComponent();
        }
    }
}
