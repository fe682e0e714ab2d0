/*
 * Defines a popup layout whose texts, commands and list of record types are bindable properties,
 * so a page or view model can supply them through bindings. The text and command properties only
 * store their values. The record-type collection also feeds the list the popup displays: its
 * change callback passes each new collection to BindableLayout as the items source. The
 * constructor builds the visual tree first, then switches to right-to-left flow when Language
 * equals "ar".
 */
using Prism.Commands;
using System.Collections.ObjectModel;
using PHR_MVVM.Business.Models.InnerPage;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static CustomActions.Common.Cache.ApplicationProperties;
namespace PHR_MVVM.CustomComponents.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimeLineRecordTypePopup : StackLayout
    {
        public string PopUpSyncBtnText
        {
            get => (string)GetValue(PopUpSyncBtnTextProperty);
            set => SetValue(PopUpSyncBtnTextProperty, value);
        }

        /// <summary>
        /// Created with TwoWay binding by default, so a value set on the popup is written back to
        /// the bound source; the other properties declared here are created the same way.
        /// </summary>
        public static BindableProperty PopUpSyncBtnTextProperty = BindableProperty.Create(nameof(PopUpSyncBtnText), typeof(string), typeof(TimeLineRecordTypePopup), string.Empty, BindingMode.TwoWay);

        public static BindableProperty PopUpSyncTitleProperty = BindableProperty.Create(nameof(PopUpSyncTitle), typeof(string), typeof(TimeLineRecordTypePopup), string.Empty, BindingMode.TwoWay);

        public static BindableProperty TitleBeforeTypesProperty = BindableProperty.Create(nameof(TitleBeforeTypes), typeof(string), typeof(TimeLineRecordTypePopup), string.Empty, BindingMode.TwoWay);

        public static BindableProperty PopUpSyncBtnCommandProperty = BindableProperty.Create(nameof(PopUpSyncBtnCommand), typeof(ICommand), typeof(TimeLineRecordTypePopup), null, BindingMode.TwoWay);

        public string PopUpSyncTitle
        {
            get => (string)GetValue(PopUpSyncTitleProperty);
            set => SetValue(PopUpSyncTitleProperty, value);
        }

        public string TitleBeforeTypes
        {
            get => (string)GetValue(TitleBeforeTypesProperty);
            set => SetValue(TitleBeforeTypesProperty, value);
        }

        public ICommand PopUpSyncBtnCommand
        {
            get => (ICommand)GetValue(PopUpSyncBtnCommandProperty);
            set => SetValue(PopUpSyncBtnCommandProperty, value);
        }

        public ObservableCollection<MedicalRecordTypes> ManualRecordTypes
        {
            get => (ObservableCollection<MedicalRecordTypes>)GetValue(ManualRecordTypesProperty);
            set => SetValue(ManualRecordTypesProperty, value);
        }

        public static readonly BindableProperty ManualRecordTypesProperty =
            BindableProperty.Create(nameof(ManualRecordTypes), typeof(ObservableCollection<MedicalRecordTypes>), typeof(TimeLineRecordTypePopup),
                new ObservableCollection<MedicalRecordTypes>(),BindingMode.TwoWay,propertyChanged:OnManualRecordTypesPropertyChanged);

        /// <summary>
        /// This callback is the only place where the displayed items are connected to the
        /// collection.
        /// </summary>
        private static void OnManualRecordTypesPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Null is skipped, so the list keeps its last items. Reassigning the same instance is
            // also skipped, because an ObservableCollection already reports its own adds and
            // removes to the layout.
            if (newValue != oldValue && newValue!=null)
            {
                BindableLayout.SetItemsSource((bindable as TimeLineRecordTypePopup).RecordTypesList,newValue as ObservableCollection<MedicalRecordTypes>); ;
            }
        }

        /// <summary>
        /// Unlike PopUpSyncBtnCommand, this is typed as Prism's DelegateCommand&lt;object&gt;, so
        /// only that command type can be bound. It defaults to null.
        /// </summary>
        public DelegateCommand<object> SubmitSelectedTypeCommand
        {
            get => (DelegateCommand<object>)GetValue(SubmitSelectedTypeCommandProperty);
            set => SetValue(SubmitSelectedTypeCommandProperty, value);
        }

        public static BindableProperty SubmitSelectedTypeCommandProperty = BindableProperty.Create(nameof(SubmitSelectedTypeCommand), typeof(DelegateCommand<object>), typeof(TimeLineRecordTypePopup), null, BindingMode.TwoWay);

        public TimeLineRecordTypePopup()
        {
            // Must run before the flow direction is set and before any ManualRecordTypes
            // assignment, because it creates the named child list that the change callback fills.
            InitializeComponent();
            if (Language == "ar")
                FlowDirection = FlowDirection.RightToLeft;
        }
    }
}
