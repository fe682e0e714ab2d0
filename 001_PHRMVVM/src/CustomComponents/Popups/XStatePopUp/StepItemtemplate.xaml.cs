/*
 * Code-behind for a compiled StackLayout that shows a single step. It exposes the step's text and
 * image as bindable properties so callers can set or bind them, and the constructor loads the
 * layout's XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents.Popups.XStatePopUp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StepItemtemplate : StackLayout
    {
        /// <summary>
        /// Defaults to an empty string. Bindings without an explicit mode are OneTime, so later
        /// changes to the source text do not reach the control.
        /// </summary>
        public static BindableProperty StepsItemTextProperty =
            BindableProperty.Create(nameof(StepsItemText), typeof(string), typeof(StepItemtemplate), "", BindingMode.OneTime);

        public string StepsItemText
        {
            get { return (string)GetValue(StepsItemTextProperty); }
            set { SetValue(StepsItemTextProperty, value); }
        }

        /// <summary>
        /// Defaults to null. Bindings without an explicit mode are TwoWay, so an image set on the
        /// control also flows back to the bound source.
        /// </summary>
        public static BindableProperty StepsItemImageProperty =
            BindableProperty.Create(nameof(StepsItemImage), typeof(ImageSource), typeof(StepItemtemplate), null, BindingMode.TwoWay);

        public ImageSource StepsItemImage
        {
            get { return (ImageSource)GetValue(StepsItemImageProperty); }
            set { SetValue(StepsItemImageProperty, value); }
        }

        public StepItemtemplate()
        {
            InitializeComponent();
        }
    }
}
