/*
 * Shows a popup list of hospitals that the user taps to select, tracking the chosen hospital ids.
 * The caller supplies the hospital collection and two commands through bindable properties. Each
 * tap updates the items' IsSelected flags and HospitalsIds, then recomputes EnableSubmit. When
 * IsNotComplain is false, only one hospital can be selected at a time; otherwise any number can be
 * toggled. The button and an emptied selection hand control back to the caller's commands.
 */
using Prism.Commands;
using PHR_MVVM.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterByHospitals : Rg.Plugins.Popup.Pages.PopupPage
    {
        public ObservableCollection<GeneralHospitalModelUI> Hospitals_MenuSource
        {
            get => (ObservableCollection<GeneralHospitalModelUI>)GetValue(HospitalsMenuSourceProperty);
            set => SetValue(HospitalsMenuSourceProperty, value);
        }

        public static readonly BindableProperty HospitalsMenuSourceProperty =
        BindableProperty.Create(propertyName: nameof(Hospitals_MenuSource),
            returnType: typeof(ObservableCollection<GeneralHospitalModelUI>),
            declaringType: typeof(FilterByHospitals),
            defaultValue: null,
            propertyChanged: FilterByHospitals.OnHospitalsListPropertyChanged, defaultBindingMode: BindingMode.TwoWay

        );

        /// <summary>
        /// A new collection is pushed into the HospitalsList layout only when the reference differs
        /// from the old one. A null value leaves the layout showing its previous items.
        /// </summary>
        private static void OnHospitalsListPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != oldValue)
            {
                if (newValue != null)
                {
                    BindableLayout.SetItemsSource((bindable as FilterByHospitals).HospitalsList, (ObservableCollection<GeneralHospitalModelUI>)newValue);
                }
            }
        }

        public DelegateCommand FilterCommand
        {
            get => (DelegateCommand)GetValue(FilterCommandProperty);
            set => SetValue(FilterCommandProperty, value);
        }
        public static readonly BindableProperty FilterCommandProperty =
        BindableProperty.Create(propertyName: nameof(FilterCommand),
            returnType: typeof(DelegateCommand),
            declaringType: typeof(FilterByHospitals),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay
        );

        public DelegateCommand FilterBtnCommand
        {
            get => (DelegateCommand)GetValue(FilterBtnCommandProperty);
            set => SetValue(FilterBtnCommandProperty, value);
        }
        public static readonly BindableProperty FilterBtnCommandProperty =
        BindableProperty.Create(propertyName: nameof(FilterBtnCommand),
            returnType: typeof(DelegateCommand),
            declaringType: typeof(FilterByHospitals),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay
        );

        /// <summary>
        /// When false, selection is single-choice, and EnableSubmit is computed from the items'
        /// flags instead of from the id list.
        /// </summary>
        public bool IsNotComplain
        {
            get => (bool)GetValue(IsNotComplainProperty);
            set => SetValue(IsNotComplainProperty, value);
        }
        public static readonly BindableProperty IsNotComplainProperty =
       BindableProperty.Create(propertyName: nameof(IsNotComplain),
           returnType: typeof(bool),
           declaringType: typeof(FilterByHospitals),
           defaultValue: true,
           defaultBindingMode: BindingMode.TwoWay);

        public Color BGColor
        {
            get => (Color)GetValue(BGColorProperty);
            set => SetValue(BGColorProperty, value);
        }
        public static readonly BindableProperty BGColorProperty =
       BindableProperty.Create(propertyName: nameof(BGColor),
           returnType: typeof(Color),
           declaringType: typeof(FilterByHospitals),
           defaultValue: Color.FromHex("#e3ebf6"),
           defaultBindingMode: BindingMode.TwoWay);

        public int HeightPopUp
        {
            get => (int)GetValue(HeightPopUpProperty);
            set => SetValue(HeightPopUpProperty, value);
        }
        public static readonly BindableProperty HeightPopUpProperty =
       BindableProperty.Create(propertyName: nameof(HeightPopUp),
           returnType: typeof(int),
           declaringType: typeof(FilterByHospitals),
           defaultValue: 400,
           defaultBindingMode: BindingMode.TwoWay);

        public bool EnableSubmit
        {
            get => (bool)GetValue(EnableSubmitProperty);
            set => SetValue(EnableSubmitProperty, value);
        }
        public static readonly BindableProperty EnableSubmitProperty =
       BindableProperty.Create(propertyName: nameof(EnableSubmit),
           returnType: typeof(bool),
           declaringType: typeof(FilterByHospitals),
           defaultValue: false,
           defaultBindingMode: BindingMode.TwoWay);


        /// <summary>
        /// Holds the ids of the currently selected hospitals. It starts empty for every new popup.
        /// </summary>
        public List<int> HospitalsIds { get; set; } = new List<int>();


        public FilterByHospitals()
        {
            InitializeComponent();
            // Binding to itself lets the XAML read this page's own bindable properties, such as
            // BGColor, HeightPopUp and EnableSubmit.
            this.BindingContext = this;
            // HospitalsIds is always empty at this point, so the submit button starts disabled.
            EnableSubmit = HospitalsIds.Count > 0;

                if (CustomActions.Common.Cache.ApplicationProperties.Language == "ar")
                {
                    this.FlowDirection = FlowDirection.RightToLeft;
                }
            }

        void Hospital_Selected(object sender, System.EventArgs e)
        {
            // The tap gesture's parameter carries the tapped hospital item.
            var parameters = ((TappedEventArgs)e).Parameter;
            var item = (GeneralHospitalModelUI)parameters;
            int hospitalID = item.BU_ID;

            if (!IsNotComplain)
            {
                // In single-choice mode every item is cleared first, including the tapped one. The
                // toggle below therefore always leaves the tapped item selected in this mode.
                Hospitals_MenuSource.ToList().ForEach(d => d.IsSelected = false);
            }
            item.IsSelected = !item.IsSelected;

            // Any other items sharing the tapped BU_ID take the same state, so duplicates of a
            // hospital stay in step.
            Hospitals_MenuSource.Where(c => c.BU_ID == hospitalID).ToList().ForEach(c => c.IsSelected = item.IsSelected);
            // Assigning a new collection instance passes the reference check in
            // OnHospitalsListPropertyChanged. That resets the layout's items source and redraws
            // the list with the updated flags.
            Hospitals_MenuSource = new ObservableCollection<GeneralHospitalModelUI>(Hospitals_MenuSource);

            // HospitalsIds toggles in step with the tap: a present id is removed, an absent one
            // added. In complaint mode the list is rebuilt to hold only the tapped hospital when
            // it is shown selected.
            if (!IsNotComplain)
            {
                HospitalsIds.Clear();
                if (item.IsSelected)
                {
                    HospitalsIds.Add(hospitalID);
                }
            }
            else if (HospitalsIds.Contains(hospitalID))
            {
                // This removes one occurrence of the id. For example, with [3, 5], tapping
                // hospital 5 again leaves [3].
                HospitalsIds.Remove(HospitalsIds.First(x => x == hospitalID));
            }
            else
            {
                HospitalsIds.Add(hospitalID);
            }

            // Complaint mode reads selection from the items; filter mode trusts the id list.
            if (!IsNotComplain)
            {
                 // Example: with items 3 and 5 and a tap on 5, only 5 is selected, so HospitalsIds
                 // is [5] and EnableSubmit is true.
                 EnableSubmit = Hospitals_MenuSource.Any(x => x.IsSelected);
            }
            else
            {
                // Any remaining id enables submit; an empty list disables it.
                EnableSubmit = HospitalsIds.Count == 0 ? false : true;
            }
          
            // Once the id list is empty after a tap, FilterCommand runs if one is bound, and the
            // page's busy flag is cleared.
            if (HospitalsIds.Count == 0)
            {
                FilterCommand?.Execute();
                IsBusy = false;
            }
        }

        private void FilterBtn_Clicked(object sender, System.EventArgs e)
        {
            // Runs the command the caller bound, which is expected to act on HospitalsIds or the
            // item flags.
            FilterBtnCommand.Execute();
        }
    }
}
