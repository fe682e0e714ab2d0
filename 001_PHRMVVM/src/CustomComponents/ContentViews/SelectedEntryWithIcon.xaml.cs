/*
 * A reusable chooser field whose three bindable string properties (Icon, Placeholder and
 * SelectedValue) feed the XAML markup loaded in the constructor. All three default to an empty
 * string.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents.ContentViews
{
    /// <summary>
    /// A chooser field: shows the chosen value (or the placeholder while none is chosen) and an icon glyph;
    /// the page that uses it handles the tap.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectedEntryWithIcon : ContentView
    {
        public static readonly BindableProperty IconProperty = BindableProperty.Create("Icon", typeof(string),
                                                                    typeof(SelectedEntryWithIcon), string.Empty);
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create("Placeholder", typeof(string),
                                                                    typeof(SelectedEntryWithIcon), string.Empty);
        /// <summary>
        /// SelectedValue binds TwoWay by default, so a value written here also updates the bound
        /// view-model property without the page having to ask for TwoWay.
        /// </summary>
        public static readonly BindableProperty SelectedValueProperty = BindableProperty.Create("SelectedValue", typeof(string),
                                                                    typeof(SelectedEntryWithIcon), string.Empty, BindingMode.TwoWay);

        public string Icon
        {
            get { return (string)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }

        public string SelectedValue
        {
            get { return (string)GetValue(SelectedValueProperty); }
            set { SetValue(SelectedValueProperty, value); }
        }

        public SelectedEntryWithIcon()
        {
            // Loads the compiled XAML for this view; the bindable properties above already exist
            // as statics, so their defaults hold before and after this call.
            InitializeComponent();
        }
    }
}
