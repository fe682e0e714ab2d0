/*
 * Shows a list of medical record types as a filter panel and lets a tap clear every selection. The
 * record-type collection is a bindable property. Whenever a new non-null collection is assigned,
 * its change callback hands that collection to the RecordTypesList layout as its items source, so
 * the list follows whatever the bound view model supplies. The two command properties are only
 * stored here for binding, and the tap handler works directly on the items of the current
 * collection.
 */
namespace PHR_MVVM.CustomComponents.Popups
{
    using PHR_MVVM.Models.InnerPage;
    using Prism.Commands;
    using System.Collections.ObjectModel;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterMedicalRecordPopUP : StackLayout
    {
        public FilterMedicalRecordPopUP()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Two-way by default, and the callback runs only when a value is assigned: the default
        /// collection given here does not trigger it, so the list gets items only after a value is
        /// bound or set.
        /// </summary>
        public static readonly BindableProperty RecordTypesProperty =
           BindableProperty.Create(nameof(RecordTypes),
               typeof(ObservableCollection<MedicalRecordTypesUIModel>),
               typeof(FilterMedicalRecordPopUP),
               defaultValue: new ObservableCollection<MedicalRecordTypesUIModel>(),
               defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: OnManualRecordTypesPropertyChanged);

        public ObservableCollection<MedicalRecordTypesUIModel> RecordTypes
        {
            get { return (ObservableCollection<MedicalRecordTypesUIModel>)GetValue(RecordTypesProperty); }
            set
            {
                SetValue(RecordTypesProperty, value);

            }
        }
        public static BindableProperty SelectRecordCommandProperty =
          BindableProperty.Create(nameof(SelectRecordCommand), typeof(DelegateCommand<object>), typeof(FilterMedicalRecordPopUP), defaultBindingMode: BindingMode.TwoWay);

        public DelegateCommand<object> SelectRecordCommand
        {
            get
            {
                return (DelegateCommand<object>)GetValue(SelectRecordCommandProperty);
            }
            set
            {
                SetValue(SelectRecordCommandProperty, value);
            }
        }
        public static BindableProperty ResetFilterCommandProperty =
         BindableProperty.Create(nameof(ResetFilterCommand), typeof(DelegateCommand<object>), typeof(FilterMedicalRecordPopUP), defaultBindingMode: BindingMode.TwoWay);

        public DelegateCommand<object> ResetFilterCommand
        {
            get
            {
                return (DelegateCommand<object>)GetValue(ResetFilterCommandProperty);
            }
            set
            {
                SetValue(ResetFilterCommandProperty, value);
            }
        }

      
        /// <summary>
        /// Skips null and the same reference, so reassigning the identical collection leaves the
        /// items source alone; later adds and removes on that collection reach the list through its
        /// own change notifications, not through this callback.
        /// </summary>
        static void OnManualRecordTypesPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != oldValue && newValue != null)
            {
                BindableLayout.SetItemsSource
                    ((bindable as FilterMedicalRecordPopUP).RecordTypesList, (ObservableCollection<MedicalRecordTypesUIModel>)newValue);
            }

        }
        /// <summary>
        /// Unchecks every record type in the current collection by flipping each item's flag; it
        /// does not run ResetFilterCommand.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            foreach (var item in RecordTypes)
            {
                item.IsRecordChecked = false;
            }

        }

    }
}
