/*
 * A reusable settings sheet view that exposes a header text, a collection of setting models and a
 * selection command as bindable properties for a parent page to bind. The view's XAML content can
 * bind to these properties. When the app language is Arabic, the sheet lays out right to left.
 */
using System.Collections.ObjectModel;
using CustomActions.Common.Cache;
using PHR_MVVM.Models;
using Prism.Commands;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents.Sheets
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingSheet : ContentView
    {
        public SettingSheet()
        {
            // The language check runs once here, so a later change to
            // ApplicationProperties.Language does not flip an existing sheet.
            InitializeComponent();

            // Only the exact value "ar" switches to right to left; any other value, including
            // null, keeps the default direction.
            if (ApplicationProperties.Language == "ar")
            {
                FlowDirection = FlowDirection.RightToLeft;
            }
        }

        /// <summary>
        /// Because the default is an empty string, PopUpHeader reads as "" rather than null until a
        /// value is bound.
        /// </summary>
        public static BindableProperty PopUpHeaderProperty =
            BindableProperty.Create(
                nameof(PopUpHeader),
                typeof(string),
                typeof(SettingSheet),
                string.Empty,
                BindingMode.TwoWay);

        public string PopUpHeader
        {
            get => (string)GetValue(PopUpHeaderProperty);
            set => SetValue(PopUpHeaderProperty, value);
        }

        /// <summary>
        /// The default is null, so Collection stays null until a binding or setter supplies one.
        /// </summary>
        public static BindableProperty CollectionProperty =
           BindableProperty.Create(
               nameof(Collection),
               typeof(ObservableCollection<GeneralSettingModelUI>),
               typeof(SettingSheet),
               null,
               BindingMode.TwoWay);

        public ObservableCollection<GeneralSettingModelUI> Collection
        {
            get => (ObservableCollection<GeneralSettingModelUI>)GetValue(CollectionProperty);
            set => SetValue(CollectionProperty, value);
        }

        /// <summary>
        /// The getter casts to DelegateCommand&lt;object&gt;, so a bound command must be of that
        /// type.
        /// </summary>
        public static readonly BindableProperty SelectCommandProperty =
           BindableProperty.Create(
               nameof(SelectCommand),
               typeof(DelegateCommand<object>),
               typeof(SettingSheet),
               null,
               BindingMode.TwoWay);
        public DelegateCommand<object> SelectCommand
        {
            get => (DelegateCommand<object>)GetValue(SelectCommandProperty);
            set => SetValue(SelectCommandProperty, value);
        }
    }
}
