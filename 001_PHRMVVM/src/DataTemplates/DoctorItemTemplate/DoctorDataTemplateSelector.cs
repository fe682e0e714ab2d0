/*
 * Picks the item template for each list entry: a DoctorDTO whose IsVisiting is exactly true gets
 * VisitDoctorTemplate, and anything else gets NormalDoctorTemplate, including items that are not
 * DoctorDTO.
 */
using PHR_MVVM.Business.Models.DTOs.Doctor;
using Xamarin.Forms;

namespace PHR_MVVM.DataTemplates.DoctorItemTemplate
{
    class DoctorDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate VisitDoctorTemplate { get; set; }
        public DataTemplate NormalDoctorTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is DoctorDTO data)
            {
                // Comparing with "!= true" sends every value except true to the normal template.
                if (data.IsVisiting != true)
                    return NormalDoctorTemplate;
                else
                    return VisitDoctorTemplate;
            }
            else
                return NormalDoctorTemplate;
        }

    }
}
