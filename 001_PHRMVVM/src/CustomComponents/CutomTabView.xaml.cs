/*
 * Declares a two-tab header control as a Grid whose children come from its XAML half, and exposes
 * its settings as bindable properties. Each CLR property only forwards to GetValue/SetValue on a
 * static BindableProperty, so a value can come from direct assignment, a binding, a style or a
 * dynamic resource. Two boolean flags mark which tab is selected, and the first tab is selected by
 * default. A command slot receives tab taps. Titles, colors and the frame margin are plain
 * settings whose defaults are declared in the Bindable Props region.
 */
using PHR_MVVM.Theme;
using System;
using Xam.Plugin.TabView;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents
{
    public partial class CutomTabView : Grid
    {
        
        public event EventHandler<TabItemSelectedEventArgs> ItemSelected;

        #region Props

        /// <summary>
        /// Like every wrapper in this region, this only forwards to GetValue/SetValue, because
        /// bindings, styles and SetDynamicResource write the BindableProperty directly. The
        /// appointments page, for example, calls SetDynamicResource on BgColorProperty. Any logic
        /// added to these accessors would be skipped on those paths.
        /// </summary>
        public Color BgColor
        {
            get { return (Color)base.GetValue(CutomTabView.BgColorProperty); }
            set
            {
                base.SetValue(CutomTabView.BgColorProperty, value);
            }
        }


        public Color HighlightItemColor
        {
            get { return (Color)base.GetValue(CutomTabView.HighlightItemColorProperty); }
            set
            {
                base.SetValue(CutomTabView.HighlightItemColorProperty, value);
            }
        }
        public Color DefaultItemColor
        {
            get { return (Color)base.GetValue(CutomTabView.DefaultItemColorProperty); }
            set
            {
                base.SetValue(CutomTabView.DefaultItemColorProperty, value);
            }
        }


        public double FrameMargin
        {
            get => (double)GetValue(FrameMarginProperty);
            set => SetValue(FrameMarginProperty, value);
        }
        public Color BGFrameColor
        {
            get => (Color)GetValue(BGFrameColorProperty);
            set => SetValue(BGFrameColorProperty, value);
        }
        public Color HighlightColor
        {
            get => (Color)GetValue(HighlightColorProperty);
            set => SetValue(HighlightColorProperty, value);
        }


        /// <summary>
        /// The property is typed object, but the getter casts to string, so reading it needs a
        /// string or null to be stored. The default is the empty string.
        /// </summary>
        public object FirstItem_Title
        {
            get => (string)GetValue(FirstItem_TitleProperty);
            set => SetValue(FirstItem_TitleProperty, value);
        }


        public object SecoundItem_Title
        {
            get => (string)GetValue(SecoundItem_TitleProperty);
            set => SetValue(SecoundItem_TitleProperty, value);
        }

        /// <summary>
        /// Defaults to true while SecoundItemSelected defaults to false, so the first tab starts
        /// selected. The appointments page binds the second flag to the inverse of the same value,
        /// which keeps the pair opposite.
        /// </summary>
        public bool FirstItemSelected
        {
            get { return (bool)GetValue(FirstItemSelectedProperty); }
            set { SetValue(FirstItemSelectedProperty, value); }
        }

        public bool SecoundItemSelected
        {
            get { return (bool)GetValue(SecoundItemSelectedProperty); }
            set { SetValue(SecoundItemSelectedProperty, value); }
        }


        /// <summary>
        /// Any ICommand (the view models bind DelegateCommands); executed with "1" or "2" for the tapped tab.
        /// </summary>
        public System.Windows.Input.ICommand SelectedTabCommand
        {
            // Uses "as" rather than a cast, so a stored value that is not an ICommand reads back
            // as null instead of throwing.
            get
            {
                return this.GetValue(CutomTabView.SelectedTabCommandProperty) as System.Windows.Input.ICommand;
            }
            set
            {
                this.SetValue(CutomTabView.SelectedTabCommandProperty, value);
            }
        }


        #endregion


        #region Bindable Props
        /// <summary>
        /// Each propertyName matches its CLR wrapper's name, so XAML and bindings can find it by
        /// that name. This command stays null until something binds or assigns it.
        /// </summary>
        public static readonly BindableProperty SelectedTabCommandProperty = BindableProperty.Create(propertyName: "SelectedTabCommand",
                                                                  returnType: typeof(System.Windows.Input.ICommand),
                                                                  declaringType: typeof(CutomTabView),
                                                                  defaultValue: null);


        public static readonly BindableProperty HighlightItemColorProperty = BindableProperty.Create(propertyName: "HighlightItemColor",
                                                                  returnType: typeof(Color),
                                                                  declaringType: typeof(CutomTabView),
                                                                  defaultValue: Color.Black);

        public static readonly BindableProperty DefaultItemColorProperty = BindableProperty.Create(propertyName: "DefaultItemColor",
                                                                  returnType: typeof(Color),
                                                                  declaringType: typeof(CutomTabView),
                                                                  defaultValue: Color.White);

        public static readonly BindableProperty BgColorProperty = BindableProperty.Create(propertyName: "BgColor",
                                                                 returnType: typeof(Color),
                                                                 declaringType: typeof(CutomTabView),
                                                                 defaultValue: XColors.LightBlue);

        /// <summary>
        /// The default is written as 0d because BindableProperty.Create rejects a default whose
        /// type differs from returnType, and a plain 0 would be an int.
        /// </summary>
        public static readonly BindableProperty FrameMarginProperty =
            BindableProperty.Create("FrameMargin", typeof(double), typeof(CutomTabView), 0d);

        public static readonly BindableProperty BGFrameColorProperty =
            BindableProperty.Create("BGFrameColor", typeof(Color), typeof(CutomTabView), Color.White);

        public static readonly BindableProperty HighlightColorProperty =
            BindableProperty.Create("HighlightColor", typeof(Color), typeof(CutomTabView), Color.FromHex("#28aaff"));


        public static readonly BindableProperty FirstItem_TitleProperty =
            BindableProperty.Create("FirstItem_Title", typeof(object), typeof(CutomTabView), "");
        public static readonly BindableProperty SecoundItem_TitleProperty =
            BindableProperty.Create("SecoundItem_Title", typeof(object), typeof(CutomTabView), "");

        public static readonly BindableProperty FirstItemSelectedProperty =
            BindableProperty.Create("FirstItemSelected", typeof(bool), typeof(CutomTabView), true);

        public static readonly BindableProperty SecoundItemSelectedProperty =
            BindableProperty.Create("SecoundItemSelected", typeof(bool), typeof(CutomTabView), false);
        #endregion

        /// <summary>
        /// InitializeComponent builds the XAML-declared children, and it must run before any of
        /// them are used.
        /// </summary>
        public CutomTabView()
        {
            InitializeComponent();
        }
    }
}
