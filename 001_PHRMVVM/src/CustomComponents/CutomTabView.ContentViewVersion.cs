/*
 * Two-item tab strip whose selection flags, titles, background colour and frame margin are
 * bindable properties. Each tap is forwarded to SelectedTabCommand with the tap recognizer's
 * parameter. Nothing in this class changes the selection flags on a tap; they change only when
 * they are set from outside. The constructor mirrors the layout right-to-left when the app
 * language is Arabic.
 */
using System;
using CustomActions.Common.Cache;
using Prism.Commands;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CutomTabView : ContentView
    {
        /// <summary>
        /// The defaults make the first item selected and the second not, so the strip starts on the
        /// first tab.
        /// </summary>
        public static readonly BindableProperty FirstItemSelectedProperty = BindableProperty.Create(nameof(FirstItemSelected), typeof(bool), typeof(CutomTabView), true);
        /// <summary>
        /// FirstItem Selected
        /// </summary>
        public bool FirstItemSelected
        {
            get { return (bool)GetValue(FirstItemSelectedProperty); }
            set
            {
                SetValue(FirstItemSelectedProperty, value);
                // Bindings and XAML write through SetValue directly and skip this setter, so this
                // extra OnPropertyChanged runs only when code assigns the CLR property.
                OnPropertyChanged(nameof(FirstItemSelected));
            }
        }

        /// <summary>
        /// Defaults to 15 device-independent units.
        /// </summary>
        public static readonly BindableProperty FrameMarginProperty = BindableProperty.Create(nameof(FrameMargin), typeof(Double), typeof(CutomTabView), 15d);
        /// <summary>
        /// Frame Margin
        /// </summary>
        public Double FrameMargin
        {
            get { return (Double)GetValue(FrameMarginProperty); }
            set
            {
                SetValue(FrameMarginProperty, value);
                OnPropertyChanged(nameof(FrameMargin));
            }
        }

        public static readonly BindableProperty SecoundItemSelectedProperty = BindableProperty.Create(nameof(SecoundItemSelected), typeof(bool), typeof(CutomTabView), false);
        /// <summary>
        /// SecoundItem Selected
        /// </summary>
        public bool SecoundItemSelected
        {
            get { return (bool)GetValue(SecoundItemSelectedProperty); }
            set
            {
                SetValue(SecoundItemSelectedProperty, value);
                OnPropertyChanged(nameof(SecoundItemSelected));
            }
        }

        /// <summary>
        /// The default is read from the application's "White" resource when the type is first
        /// initialized. Application.Current must exist by then and hold a Color under that key, or
        /// type initialization throws.
        /// </summary>
        public static readonly BindableProperty BgColorProperty = BindableProperty.Create(nameof(BgColor), typeof(Color), typeof(CutomTabView), (Color)Application.Current.Resources["White"]);
        /// <summary>
        /// BgColor
        /// </summary>
        public Color BgColor
        {
            get { return (Color)GetValue(BgColorProperty); }
            set
            {
                SetValue(BgColorProperty, value);
                OnPropertyChanged(nameof(BgColor));
            }
        }

        public static readonly BindableProperty FirstItem_TitleProperty = BindableProperty.Create(nameof(FirstItem_Title), typeof(string), typeof(CutomTabView), null, BindingMode.TwoWay);
        /// <summary>
        /// FirstItem Title
        /// </summary>
        public string FirstItem_Title
        {
            get => (string)GetValue(FirstItem_TitleProperty);
            set => SetValue(FirstItem_TitleProperty, value);
        }

        public static readonly BindableProperty SecoundItem_TitleProperty = BindableProperty.Create(nameof(SecoundItem_Title), typeof(string), typeof(CutomTabView), null, BindingMode.TwoWay);
        /// <summary>
        /// SecoundItem Title
        /// </summary>
        public string SecoundItem_Title
        {
            get => (string)GetValue(SecoundItem_TitleProperty);
            set => SetValue(SecoundItem_TitleProperty, value);
        }

        /// <summary>
        /// Two-way, so a view model can supply the command through binding. It receives the tapped
        /// item's parameter from SelectedTabChanged.
        /// </summary>
        public static readonly BindableProperty SelectedTabCommandProperty = BindableProperty.Create(nameof(SelectedTabCommand), typeof(DelegateCommand<object>), typeof(CutomTabView), null, BindingMode.TwoWay);
        /// <summary>
        /// Selected Tab Command
        /// </summary>
        public DelegateCommand<object> SelectedTabCommand
        {
            get => (DelegateCommand<object>)GetValue(SelectedTabCommandProperty);
            set => SetValue(SelectedTabCommandProperty, value);
        }

        public CutomTabView()
        {
            InitializeComponent();
            // Checked once at construction, so a later language change does not flip an existing
            // view.
            if (ApplicationProperties.Language == "ar")
            {
                this.FlowDirection = FlowDirection.RightToLeft;
            }
        }


        private void SelectedTabChanged(object sender, EventArgs e)
        {
            // Assumes the handler is wired to a tap gesture; any other EventArgs makes the cast
            // throw InvalidCastException. Parameter is the gesture recognizer's CommandParameter
            // and is passed to the command unchanged.
            var param = ((TappedEventArgs)e).Parameter;
           // With no command bound, the tap is ignored. CanExecute is not consulted before
           // Execute.
           this.SelectedTabCommand?.Execute(param);
        }

    }
}
