/*
 * A popup that lists hospitals or queue business units, stores either list as plain objects in
 * Hospitals and binds the page to itself so its markup can use Hospitals and
 * SelectHospitalCommand. LayoutChildren sizes a centred content box from the item count saved by
 * the constructor.
 */
using Prism.Commands;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CustomActions.Common;
using PHR_MVVM.Models.Offer;
using PHR_MVVM.Models.Queue;

namespace PHR_MVVM.CustomComponents.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HospitalsPopUp : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Set by either constructor and read only by LayoutChildren to size the height.
        /// </summary>
        private int HospitalsCount;
        #region Bindable Properties
        public ObservableCollection<object> Hospitals { get; set; }
        public ObservableCollection<QMSHospitalUI> QMSBusinessUnitsList { get; }
        public DelegateCommand<object> SelectHospitalCommand
        {
            get { return (DelegateCommand<object>)GetValue(SelectHospitalCommandProperty); }
            set { SetValue(SelectHospitalCommandProperty, value); }
        }
        public static readonly BindableProperty SelectHospitalCommandProperty =
            BindableProperty.Create(nameof(SelectHospitalCommand), typeof(DelegateCommand<object>), typeof(HospitalsPopUp), null, BindingMode.TwoWay);
        #endregion
        public HospitalsPopUp(ObservableCollection<HospitalUI> hospitals)
        {
            InitializeComponent();
            HandleUI();
            // Casting to object lets both item types share one bindable list.
            Hospitals = hospitals.Cast<object>().ToObservableCollection();
            HospitalsCount = hospitals.Count;
            // Hospitals raises no change notice, so the binding context is set after it is filled.
            BindingContext = this;
        }

        public HospitalsPopUp(ObservableCollection<QMSHospitalUI> qMSBusinessUnitsList)
        {
            InitializeComponent();
            HandleUI();
            Hospitals = qMSBusinessUnitsList.Cast<object>().ToObservableCollection();
            HospitalsCount = qMSBusinessUnitsList.Count;
            BindingContext = this;
        }

        private void HandleUI()
        {
            if (CustomActions.Common.Cache.ApplicationProperties.Language == "ar")
                FlowDirection = FlowDirection.RightToLeft;
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            var innerHeight = HospitalsCount * 125;
            // At 125 per item, one item gives 125, which is below 230, so 250 is used. Three items
            // give 375, with no upper limit.
            innerHeight = innerHeight < 230 ? 250 : innerHeight;
            var innerWidth = 350;
            // A width of 400 moves x by (400 - 350) / 2 = 25, which centres the box.
            base.LayoutChildren(x + ((width - innerWidth) / 2), y + ((height - innerHeight) / 2), innerWidth, innerHeight);
        }
    }
}
