/*
 * A tappable navigation bar item built on a Grid from XAML, with bindable properties for an icon
 * string, a command, a badge flag and an enabled flag. Taps leave the control through the
 * IconClicked event.
 */
using Prism.Commands;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents.XNavbar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class XNavBarItem : Grid
    {
        public XNavBarItem()
        {
            // Builds the child elements declared in the XAML markup, so it must run before
            // anything touches them.
            InitializeComponent();
        }


        
        public static readonly BindableProperty IconProperty = BindableProperty.Create("Icon", typeof(string), typeof(XNavBarItem), string.Empty, BindingMode.OneWay);
        public string Icon
        {
            get => (string)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public event System.EventHandler IconClicked;
        /// <summary>
        /// Passes the tap's sender and arguments through unchanged; with no subscribers the
        /// null-conditional call does nothing.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            IconClicked?.Invoke(sender, e);
        }

        public static readonly BindableProperty onIconClickedCommandProperty = BindableProperty.Create("onIconClickedCommand", typeof(DelegateCommand<object>), typeof(XNavBarItem), null, BindingMode.OneWay);
        public DelegateCommand<object> onIconClickedCommand
        {
            get => (DelegateCommand<object>)GetValue(onIconClickedCommandProperty);
            set => SetValue(onIconClickedCommandProperty, value);
        }

        /// <summary>
        /// Defaults to false and binds two-way, so a change made on the control flows back to the
        /// bound source.
        /// </summary>
        public static readonly BindableProperty ShowBadgeProperty = BindableProperty.Create("ShowBadge", typeof(bool), typeof(XNavBarItem), false, BindingMode.TwoWay);
        public bool ShowBadge
        {
            get => (bool)GetValue(ShowBadgeProperty);
            set => SetValue(ShowBadgeProperty, value);
        }

        /// <summary>
        /// Defaults to true, so the item counts as enabled unless a binding or setter says
        /// otherwise.
        /// </summary>
        public static readonly BindableProperty ItemEnabledProperty =BindableProperty.Create("ItemEnabled", typeof(bool), typeof(XNavBarItem), true, BindingMode.TwoWay);
        public bool ItemEnabled
        {
            get => (bool)GetValue(ItemEnabledProperty);
            set => SetValue(ItemEnabledProperty, value);
        }

    }
}
