/*
 * Builds the two item templates for the hospital list on the doctor profile page: one for visiting
 * doctors and one for normal doctors. Each template's factory makes a fresh item and binds it to
 * page-level values instead of the item's own data.
 */
using PHR_MVVM.DataTemplates.DoctorProfileTemplates;
using PHR_MVVM.ViewModels.Booking;
using Xamarin.Forms;

namespace PHR_MVVM.Views.Booking {
    public partial class DoctorProfilePage {

        private DataTemplate CreateVisitingDoctorHospitalItemTemplate() {
            return new DataTemplate(() => {
                VisitingDoctorHospitalItemTemplate item = new VisitingDoctorHospitalItemTemplate();
                item.Padding = new Thickness(15.0, 0.0, 10.0, 2.0);
                // The width follows ProperCollectionViewSize on RootPage's BindingContext, so
                // every item resizes together when that value changes.
                item.SetBinding(VisualElement.WidthRequestProperty,
                    new Binding("BindingContext.ProperCollectionViewSize", source: RootPage));
                return item;
            });
        }

        private DataTemplate CreateNormalDoctorHospitalItemTemplate() {
            return new DataTemplate(() => {
                NormalDoctorHospitalItemTemplate item = new NormalDoctorHospitalItemTemplate();
                item.StyleId = "NormalDoctorHospitalItem";
                // SourceCount tracks HospitalsList.Count of the nearest ancestor whose
                // BindingContext is a DoctorProfileViewModel.
                item.SetBinding(NormalDoctorHospitalItemTemplate.SourceCountProperty,
                    new Binding("HospitalsList.Count",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(DoctorProfileViewModel))));
                return item;
            });
        }
    }
}
