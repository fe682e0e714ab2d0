/*
 * Shows a single list of hospitals in a bottom sheet and lets the user pick one of them. Any of
 * three bindable source lists, each holding a different model type, can feed the shared Hospitals
 * collection whenever it is set to a new non-null value. Items are handled as dynamic, so the same
 * IsSelected logic works on every model type. A tap clears the selection on every item, marks the
 * tapped one, and recomputes EnableSubmit, which the surrounding XAML can use alongside the
 * externally bound SubmitHospitalCommand.
 */
namespace PHR_MVVM.CustomComponents.Sheets {
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using CustomActions.Common;
    using CustomActions.Common.Cache;
    using PHR_MVVM.Models;
    using PHR_MVVM.Models.Offer;
    using PHR_MVVM.Models.Queue;
    using Prism.Commands;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HospitalsSheet : ContentView {



        #region  Properties



        /// <summary>
        /// Elements are declared as object so that items of all three source model types can sit in
        /// the one displayed collection.
        /// </summary>
        public static BindableProperty HospitalsProperty = BindableProperty.Create(propertyName: "Hospitals", returnType: typeof(ObservableCollection<object>), declaringType: typeof(HospitalsSheet), defaultValue: default(ObservableCollection<object>), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Exposed as dynamic so that IsSelected on each element is resolved at runtime, whether
        /// the item is a QMSHospitalUI, HospitalUI or BusinessUnitUIModel.
        /// </summary>
        public ObservableCollection<dynamic> Hospitals
        {
            get => (ObservableCollection<dynamic>)GetValue(HospitalsProperty);
            set => SetValue(HospitalsProperty, value);
        }

        public static BindableProperty QMSHospitalListProperty = BindableProperty.Create(propertyName: "QMSHospitalList", returnType: typeof(ObservableCollection<QMSHospitalUI>), declaringType: typeof(HospitalsSheet), defaultValue: default(ObservableCollection<QMSHospitalUI>), defaultBindingMode: BindingMode.TwoWay, propertyChanged: onQMSListpropertyChanged);

        public ObservableCollection<QMSHospitalUI> QMSHospitalList
        {
            get => (ObservableCollection<QMSHospitalUI>)GetValue(QMSHospitalListProperty);
            set => SetValue(QMSHospitalListProperty, value);
        }

        /// <summary>
        /// A null value or the same reference is ignored, so clearing the source leaves the
        /// currently shown Hospitals in place. Otherwise Hospitals is rebuilt from the new items,
        /// and EnableSubmit reflects any preselection: incoming items with IsSelected false and
        /// true give true.
        /// </summary>
        static void onQMSListpropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != oldValue && newValue != null)
            {
                ObservableCollection<QMSHospitalUI> dataSource = (ObservableCollection<QMSHospitalUI>)newValue;
                (bindable as HospitalsSheet).Hospitals = dataSource.Cast<object>().ToObservableCollection<object>();
                (bindable as HospitalsSheet).EnableSubmit = (bindable as HospitalsSheet).Hospitals.Any(x => x.IsSelected == true);
            }
        }

        public static BindableProperty OfferHospitalListProperty = BindableProperty.Create(propertyName: "OfferHospitalList", returnType: typeof(ObservableCollection<HospitalUI>), declaringType: typeof(HospitalsSheet), defaultValue: default(ObservableCollection<HospitalUI>), defaultBindingMode: BindingMode.TwoWay, propertyChanged: onOfferListpropertyChanged);

        public ObservableCollection<HospitalUI> OfferHospitalList
        {
            get => (ObservableCollection<HospitalUI>)GetValue(OfferHospitalListProperty);
            set => SetValue(OfferHospitalListProperty, value);
        }

        /// <summary>
        /// Same flow as the QMS handler, for offer hospitals.
        /// </summary>
        static void onOfferListpropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != oldValue && newValue != null)
            {
                ObservableCollection<HospitalUI> dataSource = (ObservableCollection<HospitalUI>)newValue;
                (bindable as HospitalsSheet).Hospitals = dataSource.Cast<object>().ToObservableCollection<object>();
                (bindable as HospitalsSheet).EnableSubmit = (bindable as HospitalsSheet).Hospitals.Any(x => x.IsSelected == true);
            }
        }

        public static BindableProperty HospitalListForSyncProperty = BindableProperty.Create(propertyName: "HospitalListForSync", returnType: typeof(ObservableCollection<BusinessUnitUIModel>), declaringType: typeof(HospitalsSheet), defaultValue: default(ObservableCollection<BusinessUnitUIModel>), defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnHospitalListForSyncPropertyChanged);

        public ObservableCollection<BusinessUnitUIModel> HospitalListForSync
        {
            get => (ObservableCollection<BusinessUnitUIModel>)GetValue(HospitalListForSyncProperty);
            set => SetValue(HospitalListForSyncProperty, value);
        }

        /// <summary>
        /// Same flow as the QMS handler, for business units to sync.
        /// </summary>
        static void OnHospitalListForSyncPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != oldValue && newValue != null)
            {
                ObservableCollection<BusinessUnitUIModel> dataSource = (ObservableCollection<BusinessUnitUIModel>)newValue;
                (bindable as HospitalsSheet).Hospitals = dataSource.Cast<object>().ToObservableCollection<object>();
                (bindable as HospitalsSheet).EnableSubmit = (bindable as HospitalsSheet).Hospitals.Any(x => x.IsSelected == true);
            }
        }

        #endregion

        /// <summary>
        /// Builds the XAML content, then applies the language-dependent layout direction.
        /// </summary>
        public HospitalsSheet() {
            InitializeComponent();
            HandleUI();
        }

        private void HandleUI()
        {
            // Only Arabic switches to right-to-left. The check runs once, at construction, so a
            // later language change does not affect an existing sheet.
            if (ApplicationProperties.Language == "ar")
            {
                FlowDirection = FlowDirection.RightToLeft;
            }
        }

        #region Methods

        /// <summary>
        /// The tapped item arrives as the tap gesture's parameter. Which cast is used depends on
        /// which source list is non-null, checked in the order offer, sync, then QMS as the
        /// fallback. If several lists are set, the first one wins, and the parameter must match
        /// that type or the cast throws InvalidCastException.
        /// </summary>
        void Hospital_Selected(System.Object sender, System.EventArgs e)
        {
            var hospital = ((TappedEventArgs)e).Parameter;
            if (OfferHospitalList != null)
            {
                HospitalUI h = (HospitalUI)hospital;
                // Clearing every item first keeps the selection single: tapping B while A is
                // selected leaves only B with IsSelected true.
                foreach (var item in Hospitals)
                {
                    item.IsSelected = false;
                }
                h.IsSelected = true;
                // After the loop only the tapped item can be selected, so this is true whenever
                // that item belongs to Hospitals.
                EnableSubmit = Hospitals.Any(x => x.IsSelected == true);
            }
           else if (HospitalListForSync != null)
            {
                BusinessUnitUIModel h = (BusinessUnitUIModel)hospital;
                foreach (var item in Hospitals)
                {
                    item.IsSelected = false;
                }
                h.IsSelected = true;
                EnableSubmit = Hospitals.Any(x => x.IsSelected == true);
            }
            else
            {
                QMSHospitalUI h = (QMSHospitalUI)hospital;
                foreach (var item in Hospitals)
                {
                    item.IsSelected = false;
                }
                h.IsSelected = true;
                EnableSubmit = Hospitals.Any(x => x.IsSelected == true);
            }


           
        }




        #endregion

        #region Commands

        /// <summary>
        /// Supplied by the binding owner; nothing in this class executes it.
        /// </summary>
        public static readonly BindableProperty SubmitHospitalCommandProperty = BindableProperty.Create("SubmitHospitalCommand", typeof(DelegateCommand), typeof(HospitalsSheet), default(DelegateCommand), BindingMode.TwoWay);

        public DelegateCommand SubmitHospitalCommand
        {
            get => (DelegateCommand)GetValue(SubmitHospitalCommandProperty);
            set => SetValue(SubmitHospitalCommandProperty, value);
        }
        /// <summary>
        /// OneWay with a default of false. It is recomputed whenever a source list is assigned or a
        /// row is tapped.
        /// </summary>
        public static readonly BindableProperty EnableSubmitProperty = BindableProperty.Create(nameof(EnableSubmit), typeof(bool), typeof(HospitalsSheet), false, BindingMode.OneWay);
        public bool EnableSubmit
        {
            get => (bool)GetValue(EnableSubmitProperty);
            set => SetValue(EnableSubmitProperty, value);
        }
      #endregion
    }
}
