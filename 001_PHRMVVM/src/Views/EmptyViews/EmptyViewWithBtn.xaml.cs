/*
 * An empty-state panel built on StackLayout that holds an image, a main message and two buttons,
 * whose text, commands and visibility callers set. Only the image path has a changed callback, and
 * it loads the file into the EmptyView_Image control. The other bindable values are stored and
 * exposed without any code here touching a child control. The two visibility flags are plain
 * properties with change notification, and both start true.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.EmptyViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmptyViewWithBtns : StackLayout
    {
        #region Main View Variables
        /// <summary>
        /// This is a plain CLR property, not a BindableProperty, so it cannot be a binding target.
        /// Raising OnPropertyChanged lets bindings that read it refresh.
        /// </summary>
        public bool FirstBtnVisible { get { return _FirstBtnVisible ; } set { _FirstBtnVisible = value; OnPropertyChanged(nameof(FirstBtnVisible)); } }

        public bool SecoundBtnVisible {get { return _SecoundBtnVisible ; } set { _SecoundBtnVisible = value; OnPropertyChanged(nameof(SecoundBtnVisible)); } }
        /// <summary>
        /// Runs only when EmptyViewImage changes, so the string.Empty default never reaches it. A
        /// null new value is skipped, which leaves the previously loaded image showing. Any other
        /// value is turned into a string and treated as a file path.
        /// </summary>
        private static void EmptyViewImagePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != null)
            {
                ((EmptyViewWithBtns)bindable).EmptyView_Image.Source = ImageSource.FromFile( newValue.ToString());
            }
        }
        #endregion
        #region Binding
        /// <summary>
        /// Defaults to string.Empty and binds TwoWay. Its changed callback is the only code path
        /// here that alters the image control.
        /// </summary>
        public static BindableProperty EmptyViewImageProperty = BindableProperty.Create(nameof(EmptyViewImage), typeof(string), typeof(EmptyView), string.Empty, defaultBindingMode: BindingMode.TwoWay, propertyChanged: EmptyViewImagePropertyChanged);
        public string EmptyViewImage
        {
            // Returns string.Empty instead of null when nothing is stored, so readers can use the
            // result without a null check.
            get { return (GetValue(EmptyViewImageProperty) != null ? GetValue(EmptyViewImageProperty).ToString() : string.Empty); }
            set { SetValue(EmptyViewImageProperty, value); }
        }

        /// <summary>
        /// The height and width below each default to 250 and bind TwoWay.
        /// </summary>
        public static readonly BindableProperty EmptyViewImageHeightProperty = BindableProperty.Create(nameof(EmptyViewImageHeight), typeof(int), typeof(EmptyViewWithBtns), 250, defaultBindingMode: BindingMode.TwoWay);
        public int EmptyViewImageHeight
        {
            get { return (int)GetValue(EmptyViewImageHeightProperty); }
            set { SetValue(EmptyViewImageHeightProperty, value); }
        }
        public static readonly BindableProperty EmptyViewImageWidthProperty = BindableProperty.Create(nameof(EmptyViewImageWidth), typeof(int), typeof(EmptyViewWithBtns), 250, defaultBindingMode: BindingMode.TwoWay);
        public int EmptyViewImageWidth
        {
            get { return (int)GetValue(EmptyViewImageWidthProperty); }
            set { SetValue(EmptyViewImageWidthProperty, value); }
        }

        /// <summary>
        /// OneWay means the view only receives the command from its source and never writes one
        /// back. A bound value must be a Prism DelegateCommand&lt;object&gt;.
        /// </summary>
        public static readonly BindableProperty FirstBtn_ClickCommandProperty = BindableProperty.Create(nameof(FirstBtn_ClickCommand), typeof(Prism.Commands.DelegateCommand<object>), typeof(EmptyViewWithBtns), default(Prism.Commands.DelegateCommand<object>), defaultBindingMode: BindingMode.OneWay);
        public Prism.Commands.DelegateCommand<object> FirstBtn_ClickCommand
        {
            get { return (Prism.Commands.DelegateCommand<object>)GetValue(FirstBtn_ClickCommandProperty); }
            set { SetValue(FirstBtn_ClickCommandProperty, value); }
        }
        /// <summary>
        /// Binds TwoWay, so a value assigned on the view is pushed back to the bound source.
        /// </summary>
        public static readonly BindableProperty FirstBtn_CommandParmaterProperty = BindableProperty.Create(nameof(FirstBtn_CommandParmater), typeof(object), typeof(EmptyViewWithBtns), default(object), defaultBindingMode: BindingMode.TwoWay);
        public object FirstBtn_CommandParmater
        {
            get { return GetValue(FirstBtn_CommandParmaterProperty); }
            set { SetValue(FirstBtn_CommandParmaterProperty, value); }
        }
        public static readonly BindableProperty SecoundBtn_ClickCommandProperty = BindableProperty.Create(nameof(SecoundBtn_ClickCommand), typeof(Prism.Commands.DelegateCommand<object>), typeof(EmptyViewWithBtns), default(Prism.Commands.DelegateCommand<object>), defaultBindingMode: BindingMode.OneWay);
        public Prism.Commands.DelegateCommand<object> SecoundBtn_ClickCommand
        {
            get { return (Prism.Commands.DelegateCommand<object>)GetValue(SecoundBtn_ClickCommandProperty); }
            set { SetValue(SecoundBtn_ClickCommandProperty, value); }
        }

        /// <summary>
        /// Defaults to null, unlike EmptyViewImage, and the getter does no empty-string fallback.
        /// </summary>
        public static readonly BindableProperty EmptyViewMainMsgProperty = BindableProperty.Create(nameof(EmptyViewMainMsg), typeof(string), typeof(EmptyViewWithBtns), null, defaultBindingMode: BindingMode.TwoWay);
        public string EmptyViewMainMsg
        {
            get { return (string)GetValue(EmptyViewMainMsgProperty); }
            set { SetValue(EmptyViewMainMsgProperty, value); }
        }


        public static readonly BindableProperty FirstBtnTextProperty = BindableProperty.Create(nameof(FirstBtnText), typeof(string), typeof(EmptyViewWithBtns),null, defaultBindingMode: BindingMode.TwoWay);
        public string FirstBtnText
        {
            get { return (string)GetValue(FirstBtnTextProperty); }
            set { SetValue(FirstBtnTextProperty, value); }
        }

        public static readonly BindableProperty SecoundBtnTextProperty = BindableProperty.Create(nameof(SecoundBtnText), typeof(string), typeof(EmptyViewWithBtns), null, defaultBindingMode: BindingMode.TwoWay);
        public string SecoundBtnText
        {
            get { return (string)GetValue(SecoundBtnTextProperty); }
            set { SetValue(SecoundBtnTextProperty, value); }
        }

        #endregion
        /// <summary>
        /// Both buttons start visible. Changing these fields directly skips OnPropertyChanged, so
        /// assign through the properties.
        /// </summary>
        private bool _FirstBtnVisible =true;
        private bool _SecoundBtnVisible = true;

        public EmptyViewWithBtns()
        {
            // Builds the XAML-defined children, including EmptyView_Image, which the image
            // callback writes to.
            InitializeComponent();

        }
    }
}
