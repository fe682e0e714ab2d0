/*
 * Stack layout built from compiled XAML that holds a SheetContainer reference, which bindings can
 * supply through AddPlanSheet.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReminderPlansPopup : StackLayout
    {
        /// <summary>
        /// One-way with a null default and no change callback, so a bound SheetContainer flows only
        /// from the source into this control.
        /// </summary>
        public static readonly BindableProperty AddPlanSheetProperty = BindableProperty.Create(propertyName: nameof(AddPlanSheet), returnType: typeof(SheetContainer), declaringType: typeof(ReminderPlansPopup), propertyChanged: null, defaultBindingMode: BindingMode.OneWay, defaultValue: null);
        /// <summary>
        /// Gets or sets the value of the AddPlanSheet property
        /// </summary>
        public SheetContainer AddPlanSheet
        {
            get { return (SheetContainer)GetValue(AddPlanSheetProperty); }
            // Raises PropertyChanged explicitly, even when SetValue sees an unchanged value.
            set { SetValue(AddPlanSheetProperty, value); OnPropertyChanged(nameof(AddPlanSheet)); }
        }
        public ReminderPlansPopup()
        {
            // Child elements from the XAML exist only after this call.
            InitializeComponent();

        }
    }
}
