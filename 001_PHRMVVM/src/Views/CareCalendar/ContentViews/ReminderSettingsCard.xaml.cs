/*
 * A reusable card view whose text, icon, two colors and command are bindable properties, so pages
 * can set them directly or through data bindings.
 */
using PHR_MVVM.Theme;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.CareCalendar.ContentViews {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReminderSettingsCard : ContentView {
        /// <summary>
        /// Both string properties default to an empty string, so their getters return "" rather
        /// than null when never set.
        /// </summary>
        public static readonly BindableProperty ActionProperty = BindableProperty.Create(nameof(Action), typeof(string), typeof(ReminderSettingsCard), string.Empty);
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(string), typeof(ReminderSettingsCard), string.Empty);
        /// <summary>
        /// Unlike the strings, the two color properties pass no default, so unset colors fall back
        /// to the property system's default for Color.
        /// </summary>
        public static readonly BindableProperty LblColorProperty = BindableProperty.Create(nameof(LblColor), typeof(Color), typeof(ReminderSettingsCard));
        public static readonly BindableProperty IconColorProperty = BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(ReminderSettingsCard));
        /// <summary>
        /// The TwoWay mode also pushes a command assigned on the card back to the bound source; an
        /// unbound command stays null.
        /// </summary>
        public static readonly BindableProperty SettingCommandProperty = BindableProperty.Create(nameof(SettingCommand), typeof(ICommand), typeof(ReminderSettingsCard), null, BindingMode.TwoWay);
        public ReminderSettingsCard() {
            // Loads the compiled XAML markup for this card.
            InitializeComponent();
        }

        /// <summary>
        /// Each wrapper goes through SetValue and GetValue, so bindings, styles and direct
        /// assignments all share one stored value.
        /// </summary>
        public string Action {
            set { SetValue(ActionProperty, value); }
            get { return (string)GetValue(ActionProperty); }
        }

        public string Icon {
            set { SetValue(IconProperty, value); }
            get { return (string)GetValue(IconProperty); }
        }

        public Color LblColor {
            set { SetValue(LblColorProperty, value); }
            get { return (Color)GetValue(LblColorProperty); }
        }
        public Color IconColor {
            set { SetValue(IconColorProperty, value); }
            get { return (Color)GetValue(IconColorProperty); }
        }
        public ICommand SettingCommand {
            set { SetValue(SettingCommandProperty, value); }
            get { return (ICommand)GetValue(SettingCommandProperty); }
        }
    }
}
