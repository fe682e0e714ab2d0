/*
 * A Grid-based wizard step whose bar colours, label, image and state are bindable properties.
 * Setting StepState restyles the item and its BeforeBar and AfterBar, and setting StepImgSrc loads
 * StepImg from a file. The constructor that takes an XWizardItemModel copies the model's values
 * into these properties, keeping the default colours when the model's colour is empty.
 */
using PHR_MVVM.Theme;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents.XWizard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class XItemTemplate : Grid
    {
        public static BindableProperty StepBarColorProperty = BindableProperty.Create(nameof(StepBarColor), typeof(Color), typeof(XItemTemplate), Color.FromHex("#0c62b0"), BindingMode.OneWay);
        public static BindableProperty StepLabelColorProperty = BindableProperty.Create(nameof(StepLabelColor), typeof(Color), typeof(XItemTemplate), Color.FromHex("#045dad"), BindingMode.OneWay);
        public static BindableProperty StepLabelProperty = BindableProperty.Create(nameof(StepLabel), typeof(string), typeof(XItemTemplate), "No Text Set", BindingMode.OneWay);

        /// <summary>
        /// Defaults to "Disabled". Only "Current" and "Done" get special styling in the change
        /// handler.
        /// </summary>
        public static BindableProperty StepStateProperty =
           BindableProperty.Create(nameof(StepState), typeof(string), typeof(XItemTemplate), "Disabled", BindingMode.OneWay, null, StepStatePropertyChanged);

        public static BindableProperty StepImgSrcProperty =
           BindableProperty.Create(nameof(StepImgSrc), typeof(string), typeof(XItemTemplate), "", BindingMode.OneWay, null, StepImgSrcPropertyChanged);


        public Color StepBarColor
        {
            get { return (Color)GetValue(StepBarColorProperty); }
            set { SetValue(StepBarColorProperty, value); }
        }

        public Color StepLabelColor
        {
            get { return (Color)GetValue(StepLabelColorProperty); }
            set { SetValue(StepLabelColorProperty, value); }
        }

        public string StepLabel
        {
            get { return (string)GetValue(StepLabelProperty); }
            set { SetValue(StepLabelProperty, value); }
        }


        /// <summary>
        /// Restyles the item and its BeforeBar and AfterBar for the new state. Any string other
        /// than "Current" or "Done", including null, only dims the whole item.
        /// </summary>
        private static void StepStatePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var ws = bindable as XItemTemplate;
            if (newValue != oldValue)
            {
                // "Current": the incoming bar is solid green and the outgoing bar is faded to 0.3,
                // so only the segment before this step looks finished.
                if ((string)newValue == "Current")
                {
                    ws.Opacity = 1;

                    ws.BeforeBar.Opacity = 1;
                    ws.BeforeBar.BackgroundColor = Color.FromHex("#28AF01");

                    ws.AfterBar.Opacity = 0.3;

                }
                else if ((string)newValue == "Done")
                {
                    // "Done": both bars are solid green, so the step joins its neighbours as
                    // completed.
                    ws.Opacity = 1;
                    ws.BeforeBar.Opacity = 1;
                    ws.BeforeBar.BackgroundColor = Color.FromHex("#28AF01");



                    ws.AfterBar.Opacity = 1;
                    ws.AfterBar.BackgroundColor = Color.FromHex("#28AF01");
                }
                else
                {
                    // Only the item's own opacity changes here. The bars keep the colour and
                    // opacity set by an earlier state, so a step going from "Done" to "Disabled"
                    // keeps green bars, drawn at 0.3.
                    ws.Opacity = 0.3;
                }

            }
        }
        public string StepState
        {
            get { return (string)GetValue(StepStateProperty); }
            set { SetValue(StepStateProperty, value); }
        }

        private static void StepImgSrcPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null path leaves the current image in place.
            if (newValue != null)
            {
                var ws = bindable as XItemTemplate;
                ws.StepImg.Source = ImageSource.FromFile(newValue.ToString());
            }
        }
        public string StepImgSrc
        {
            get { return (string)GetValue(StepImgSrcProperty).ToString(); }
            set { SetValue(StepImgSrcProperty, value); }
        }
        public XItemTemplate()
        {
            InitializeComponent();
        }
        public XItemTemplate(XWizardItemModel obj)
        {
            // This must run before the properties below are set, because their change handlers use
            // StepImg, BeforeBar and AfterBar.
            InitializeComponent();

            // Color.Empty means the model sets no colour, so the default of #0c62b0 (or #045dad
            // for the label) stays.
            if (!obj.XWizar_ItemBarColor.IsEmpty)
            {
                StepBarColor = obj.XWizar_ItemBarColor;
            }
            if (!obj.XWizar_ItemLabelColor.IsEmpty)
            {
                StepLabelColor = obj.XWizar_ItemLabelColor;
            }
            StepLabel = obj.XWizar_ItemLabel;
            StepImgSrc = obj.XWizar_ItemImgSrc;
            StepState = obj.XWizar_StepState;

        }
    }
}
