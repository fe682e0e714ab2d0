/*
 * A horizontal-list item that sizes its container from how many items the list holds and reports
 * taps through LoadMoreClickEvent. When SourceCount changes, the width is recomputed from the main
 * page's current width.
 */
using FFImageLoading.Forms;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.DataTemplates.DoctorProfileTemplates {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NormalDoctorHospitalItemTemplate : StackLayout {
        /// <summary>
        /// The change handler runs only when the value actually changes, so while SourceCount stays
        /// at its default 0 no width is set.
        /// </summary>
        public static readonly BindableProperty SourceCountProperty =
                                   BindableProperty.Create(
                                       propertyName: "SourceCount",
                                       defaultValue: 0,
                                       returnType: typeof(int),
                                       declaringType: typeof(NormalDoctorHospitalItemTemplate),
                                       propertyChanged: SourceCountChenged,
                                       defaultBindingMode: BindingMode.TwoWay);

        private static void SourceCountChenged(BindableObject bindable, object oldValue, object newValue) {
            if (newValue != null) {

                NormalDoctorHospitalItemTemplate obj = bindable as NormalDoctorHospitalItemTemplate;
                double w = Application.Current.MainPage.Width;
                double width100 = w / 100;
                // With more than one item, the card takes 87% of the page on phones and 90%
                // elsewhere, leaving the next card partly visible; a single item fills the width
                // minus 35. For a 400-wide page: 348 on a phone, 360 elsewhere, 365 for one item.
                obj.ItemConatiner.WidthRequest = ((int)newValue) > 1 ? Device.Idiom == TargetIdiom.Phone ? (width100 * 87) : (width100 * 90) : (width100 * 100) - 35; 

            }
        }


        public int SourceCount {
            get => (int)GetValue(SourceCountProperty);
            set => SetValue(SourceCountProperty, value);
        }

        public event EventHandler LoadMoreClickEvent;
        public NormalDoctorHospitalItemTemplate() {
            InitializeComponent();
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e) {
            // The tap's own event args are passed on, with this template as the sender.
            LoadMoreClickEvent?.Invoke(this, e);
        }

        protected override void OnBindingContextChanged() {
            base.OnBindingContextChanged();

        }

        private void ItemConatiner_PropertyChanged(object sender, PropertyChangedEventArgs e) {
        }
    }
}
