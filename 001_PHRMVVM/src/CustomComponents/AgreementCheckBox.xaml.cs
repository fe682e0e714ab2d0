/*
 * A reusable Xamarin.Forms view that exposes label text, label size, checked state and background
 * colour as bindable properties, each defaulting to two-way binding so a bound view model sees
 * changes made inside the control. The CLR properties only wrap GetValue and SetValue, so
 * bindings, styles and code all share one stored value.
 */
using PHR_MVVM.Theme;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgreementCheckBox : ContentView
    {
        public static readonly BindableProperty LabelTextProperty =
            BindableProperty.Create(nameof(LabelText), typeof(string), typeof(AgreementCheckBox), null, BindingMode.TwoWay);

        public static readonly BindableProperty LabelSizeProperty =
            BindableProperty.Create(nameof(LabelSize), typeof(int), typeof(AgreementCheckBox), 11, BindingMode.TwoWay);

        /// <summary>
        /// Two-way by default, so a toggle made inside the control flows back to the bound source
        /// without Mode being set in XAML.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(AgreementCheckBox), false, BindingMode.TwoWay);

        /// <summary>
        /// The default is read once, when the type is first initialized, so Application.Current
        /// must exist and hold a "LightBlueBG" colour before any AgreementCheckBox is created.
        /// </summary>
        public static readonly BindableProperty BGroundColorProperty =
            BindableProperty.Create(nameof(BGroundColor), typeof(Color), typeof(AgreementCheckBox),
                (Color)Application.Current.Resources["LightBlueBG"], BindingMode.TwoWay);

        public string LabelText
        {
            get => (string)GetValue(LabelTextProperty);
            set => SetValue(LabelTextProperty, value);
        }

        public int LabelSize
        {
            get => (int)GetValue(LabelSizeProperty);
            set => SetValue(LabelSizeProperty, value);
        }

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        public Color BGroundColor
        {
            get => (Color)GetValue(BGroundColorProperty);
            set => SetValue(BGroundColorProperty, value);
        }

        public AgreementCheckBox()
        {
            InitializeComponent();
        }
    }
}
