/*
 * A reusable frame view that exposes a navigation bar and an inner content slot to XAML and view
 * models. Each part of the bar is controlled by its own bindable property: the title text, the
 * bar's visibility, four item slots that each take an icon, a click command, a badge flag and
 * enabled and visible flags, and a pair of start and end colours. A page's own view goes into the
 * ContentView property, which places it inside ViewContainer below the bar. All values live in the
 * BindableObject property store, so bindings, styles and direct sets all reach the same state.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Commands;
using PHR_MVVM.Theme;

namespace PHR_MVVM.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseContentPage : ContentView
    {
        #region Bindable properties

        /// <summary>
        /// Two-way by default, so a binding that names no mode writes edits made on the control
        /// back to the source property. The default is null, so the title stays empty until
        /// something is bound or set.
        /// </summary>
        public static readonly BindableProperty NavBarText_BaseProperty = BindableProperty.Create(nameof(NavBarText_Base), typeof(string), typeof(BaseContentPage), default(string), BindingMode.TwoWay);
        public string NavBarText_Base
        {
            get { return (string)GetValue(NavBarText_BaseProperty); }
            set { SetValue(NavBarText_BaseProperty, value); }
        }

        /// <summary>
        /// The icon for the first bar item. The default is null, which leaves the slot without an
        /// icon until one is supplied.
        /// </summary>
        public static readonly BindableProperty FirstItem_Icon_BaseProperty = BindableProperty.Create(nameof(FirstItem_Icon_Base), typeof(string), typeof(BaseContentPage), default(string), BindingMode.TwoWay);
        public string FirstItem_Icon_Base
        {
            get { return (string)GetValue(FirstItem_Icon_BaseProperty); }
            set { SetValue(FirstItem_Icon_BaseProperty, value); }
        }

        /// <summary>
        /// Defaults to true, so the bar shows unless a page turns it off. Because the mode is
        /// two-way, a bound view model property can both hide the bar and see when the control
        /// hides it.
        /// </summary>
        public static readonly BindableProperty IsNavBarVisibleProperty = BindableProperty.Create(nameof(IsNavBarVisible), typeof(bool), typeof(BaseContentPage), true, BindingMode.TwoWay);
        public bool IsNavBarVisible
        {
            get { return (bool)GetValue(IsNavBarVisibleProperty); }
            set { SetValue(IsNavBarVisibleProperty, value); }
        }

        /// <summary>
        /// Unlike the other item properties, command properties are one-way, because the control
        /// only reads the command from the view model and never pushes one back. The default is
        /// null, so an unbound item has no command to run.
        /// </summary>
        public static readonly BindableProperty FirstItem_ClickCommand_BaseProperty = BindableProperty.Create(nameof(FirstItem_ClickCommand_Base), typeof(DelegateCommand<object>), typeof(BaseContentPage), default(DelegateCommand<object>), BindingMode.OneWay);
        public DelegateCommand<object> FirstItem_ClickCommand_Base
        {
            get { return (DelegateCommand<object>)GetValue(FirstItem_ClickCommand_BaseProperty); }
            set { SetValue(FirstItem_ClickCommand_BaseProperty, value); }
        }

        /// <summary>
        /// Defaults to false, so no badge appears until a source sets it.
        /// </summary>
        public static readonly BindableProperty FirstItem_ShowBadge_BaseProperty = BindableProperty.Create(nameof(FirstItem_ShowBadge_Base), typeof(bool), typeof(BaseContentPage), false, BindingMode.TwoWay);
        public bool FirstItem_ShowBadge_Base
        {
            get { return (bool)GetValue(FirstItem_ShowBadge_BaseProperty); }
            set { SetValue(FirstItem_ShowBadge_BaseProperty, value); }
        }

        /// <summary>
        /// Enabled and visible both default to true, so an item slot is active and shown unless a
        /// binding or setter says otherwise.
        /// </summary>
        public static readonly BindableProperty FirstItem_IsEnabled_BaseProperty = BindableProperty.Create(nameof(FirstItem_IsEnabled_Base), typeof(bool), typeof(BaseContentPage), true, BindingMode.TwoWay);
        public bool FirstItem_IsEnabled_Base
        {
            get { return (bool)GetValue(FirstItem_IsEnabled_BaseProperty); }
            set { SetValue(FirstItem_IsEnabled_BaseProperty, value); }
        }

        /// <summary>
        /// Hiding an item is separate from disabling it: FirstItem_IsEnabled_Base can be false
        /// while this stays true.
        /// </summary>
        public static readonly BindableProperty FirstItem_IsVisible_BaseProperty = BindableProperty.Create(nameof(FirstItem_IsVisible_Base), typeof(bool), typeof(BaseContentPage), true, BindingMode.TwoWay);
        public bool FirstItem_IsVisible_Base
        {
            get { return (bool)GetValue(FirstItem_IsVisible_BaseProperty); }
            set { SetValue(FirstItem_IsVisible_BaseProperty, value); }
        }

        /// <summary>
        /// The second, third and fourth slots repeat the first slot's five properties, with the
        /// same defaults and binding modes. The names use the prefix "SecoundItem", so bindings
        /// must match that exact spelling or they will not resolve.
        /// </summary>
        public static readonly BindableProperty SecoundItem_Icon_BaseProperty = BindableProperty.Create(nameof(SecoundItem_Icon_Base), typeof(string), typeof(BaseContentPage), default(string), BindingMode.TwoWay);
        public string SecoundItem_Icon_Base
        {
            get { return (string)GetValue(SecoundItem_Icon_BaseProperty); }
            set { SetValue(SecoundItem_Icon_BaseProperty, value); }
        }

        public static readonly BindableProperty SecoundItem_ClickCommand_BaseProperty = BindableProperty.Create(nameof(SecoundItem_ClickCommand_Base), typeof(DelegateCommand<object>), typeof(BaseContentPage), default(DelegateCommand<object>), BindingMode.OneWay);
        public DelegateCommand<object> SecoundItem_ClickCommand_Base
        {
            get { return (DelegateCommand<object>)GetValue(SecoundItem_ClickCommand_BaseProperty); }
            set { SetValue(SecoundItem_ClickCommand_BaseProperty, value); }
        }

        public static readonly BindableProperty SecoundItem_ShowBadge_BaseProperty = BindableProperty.Create(nameof(SecoundItem_ShowBadge_Base), typeof(bool), typeof(BaseContentPage), false, BindingMode.TwoWay);
        public bool SecoundItem_ShowBadge_Base
        {
            get { return (bool)GetValue(SecoundItem_ShowBadge_BaseProperty); }
            set { SetValue(SecoundItem_ShowBadge_BaseProperty, value); }
        }

        public static readonly BindableProperty SecoundItem_IsEnabled_BaseProperty = BindableProperty.Create(nameof(SecoundItem_IsEnabled_Base), typeof(bool), typeof(BaseContentPage), true, BindingMode.TwoWay);
        public bool SecoundItem_IsEnabled_Base
        {
            get { return (bool)GetValue(SecoundItem_IsEnabled_BaseProperty); }
            set { SetValue(SecoundItem_IsEnabled_BaseProperty, value); }
        }

        public static readonly BindableProperty SecoundItem_IsVisible_BaseProperty = BindableProperty.Create(nameof(SecoundItem_IsVisible_Base), typeof(bool), typeof(BaseContentPage), true, BindingMode.TwoWay);
        public bool SecoundItem_IsVisible_Base
        {
            get { return (bool)GetValue(SecoundItem_IsVisible_BaseProperty); }
            set { SetValue(SecoundItem_IsVisible_BaseProperty, value); }
        }

        /// <summary>
        /// Third slot, with the same icon, command, badge, enabled and visible layout as the first.
        /// </summary>
        public static readonly BindableProperty ThirdItem_Icon_BaseProperty = BindableProperty.Create(nameof(ThirdItem_Icon_Base), typeof(string), typeof(BaseContentPage), default(string), BindingMode.TwoWay);
        public string ThirdItem_Icon_Base
        {
            get { return (string)GetValue(ThirdItem_Icon_BaseProperty); }
            set { SetValue(ThirdItem_Icon_BaseProperty, value); }
        }

        public static readonly BindableProperty ThirdItem_ClickCommand_BaseProperty = BindableProperty.Create(nameof(ThirdItem_ClickCommand_Base), typeof(DelegateCommand<object>), typeof(BaseContentPage), default(DelegateCommand<object>), BindingMode.OneWay);
        public DelegateCommand<object> ThirdItem_ClickCommand_Base
        {
            get { return (DelegateCommand<object>)GetValue(ThirdItem_ClickCommand_BaseProperty); }
            set { SetValue(ThirdItem_ClickCommand_BaseProperty, value); }
        }

        public static readonly BindableProperty ThirdItem_ShowBadge_BaseProperty = BindableProperty.Create(nameof(ThirdItem_ShowBadge_Base), typeof(bool), typeof(BaseContentPage), false, BindingMode.TwoWay);
        public bool ThirdItem_ShowBadge_Base
        {
            get { return (bool)GetValue(ThirdItem_ShowBadge_BaseProperty); }
            set { SetValue(ThirdItem_ShowBadge_BaseProperty, value); }
        }

        public static readonly BindableProperty ThirdItem_IsEnabled_BaseProperty = BindableProperty.Create(nameof(ThirdItem_IsEnabled_Base), typeof(bool), typeof(BaseContentPage), true, BindingMode.TwoWay);
        public bool ThirdItem_IsEnabled_Base
        {
            get { return (bool)GetValue(ThirdItem_IsEnabled_BaseProperty); }
            set { SetValue(ThirdItem_IsEnabled_BaseProperty, value); }
        }

        public static readonly BindableProperty ThirdItem_IsVisible_BaseProperty = BindableProperty.Create(nameof(ThirdItem_IsVisible_Base), typeof(bool), typeof(BaseContentPage), true, BindingMode.TwoWay);
        public bool ThirdItem_IsVisible_Base
        {
            get { return (bool)GetValue(ThirdItem_IsVisible_BaseProperty); }
            set { SetValue(ThirdItem_IsVisible_BaseProperty, value); }
        }

        /// <summary>
        /// Fourth slot, with the same layout and defaults as the other three.
        /// </summary>
        public static readonly BindableProperty FourthItem_Icon_BaseProperty = BindableProperty.Create(nameof(FourthItem_Icon_Base), typeof(string), typeof(BaseContentPage), default(string), BindingMode.TwoWay);
        public string FourthItem_Icon_Base
        {
            get { return (string)GetValue(FourthItem_Icon_BaseProperty); }
            set { SetValue(FourthItem_Icon_BaseProperty, value); }
        }

        public static readonly BindableProperty FourthItem_ClickCommand_BaseProperty = BindableProperty.Create(nameof(FourthItem_ClickCommand_Base), typeof(DelegateCommand<object>), typeof(BaseContentPage), default(DelegateCommand<object>), BindingMode.OneWay);
        public DelegateCommand<object> FourthItem_ClickCommand_Base
        {
            get { return (DelegateCommand<object>)GetValue(FourthItem_ClickCommand_BaseProperty); }
            set { SetValue(FourthItem_ClickCommand_BaseProperty, value); }
        }

        public static readonly BindableProperty FourthItem_ShowBadge_BaseProperty = BindableProperty.Create(nameof(FourthItem_ShowBadge_Base), typeof(bool), typeof(BaseContentPage), false, BindingMode.TwoWay);
        public bool FourthItem_ShowBadge_Base
        {
            get { return (bool)GetValue(FourthItem_ShowBadge_BaseProperty); }
            set { SetValue(FourthItem_ShowBadge_BaseProperty, value); }
        }

        public static readonly BindableProperty FourthItem_IsEnabled_BaseProperty = BindableProperty.Create(nameof(FourthItem_IsEnabled_Base), typeof(bool), typeof(BaseContentPage), true, BindingMode.TwoWay);
        public bool FourthItem_IsEnabled_Base
        {
            get { return (bool)GetValue(FourthItem_IsEnabled_BaseProperty); }
            set { SetValue(FourthItem_IsEnabled_BaseProperty, value); }
        }

        public static readonly BindableProperty FourthItem_IsVisible_BaseProperty = BindableProperty.Create(nameof(FourthItem_IsVisible_Base), typeof(bool), typeof(BaseContentPage), true, BindingMode.TwoWay);
        public bool FourthItem_IsVisible_Base
        {
            get { return (bool)GetValue(FourthItem_IsVisible_BaseProperty); }
            set { SetValue(FourthItem_IsVisible_BaseProperty, value); }
        }

        /// <summary>
        /// The default comes from XConfig.Instasnce.App_Dark_Main and is read once, when this
        /// static field is initialised. Changes made to that config value afterwards do not alter
        /// the default for instances created later, although they can still set or bind their own
        /// value.
        /// </summary>
        public static readonly BindableProperty StartColor_BaseProperty = BindableProperty.Create(nameof(StartColor_Base), typeof(Color), typeof(BaseContentPage), XConfig.Instasnce.App_Dark_Main, BindingMode.TwoWay);
        public Color StartColor_Base
        {
            get { return (Color)GetValue(StartColor_BaseProperty); }
            set { SetValue(StartColor_BaseProperty, value); }
        }

        /// <summary>
        /// Pairs with StartColor_Base as the other end of the colour range. The default is
        /// App_Light_Main, captured at static initialisation in the same way.
        /// </summary>
        public static readonly BindableProperty EndColor_BaseProperty = BindableProperty.Create(nameof(EndColor_Base), typeof(Color), typeof(BaseContentPage), XConfig.Instasnce.App_Light_Main, BindingMode.TwoWay);
        public Color EndColor_Base
        {
            get { return (Color)GetValue(EndColor_BaseProperty); }
            set { SetValue(EndColor_BaseProperty, value); }
        }

        #endregion

        /// <summary>
        /// This is a plain CLR property, not a bindable one, so it can be set from XAML but cannot
        /// be the target of a binding. Its getter and setter are asymmetric, as described on each
        /// accessor.
        /// </summary>
        public View ContentView
        {
            // The assigned view becomes the Content of ViewContainer, replacing any view that was
            // there before, so only one child view is held at a time.
            set
            {
                ViewContainer.Content = value;
            }
            // Returns the ViewContainer itself, not the view that was assigned. Reading this
            // property and then setting it back would place the container inside its own Content.
            get
            {
                return ViewContainer;
            }
        }

        /// <summary>
        /// No properties are set here, so every bindable property starts at the default it was
        /// registered with until XAML or a binding changes it.
        /// </summary>
        public BaseContentPage()
        {
            // Loads the compiled XAML, which creates the named child elements, ViewContainer among
            // them. The ContentView setter depends on that element, so it can only run after this
            // call.
            InitializeComponent();
        }
    }
}
