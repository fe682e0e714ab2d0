/*
 * Doctor search result row plus a small hospital entry type. Only IsFavorite notifies bindings,
 * through BaseModel.SetProperty; every other member is a plain property.
 */
namespace PHR_MVVM.Models.Search
{

    using System.Collections.Generic;
    using CustomActions.Common.Translation.Resx;

    public class SearchDoctorUIModel : BaseModel
    {
        private bool isFavorite;

        public bool IsFavorite
        {
            get => isFavorite;
            set => SetProperty(ref isFavorite, value);
        }

        public long DoctorId { get; set; }

        public string DoctorName { get; set; }

        public string ImagePath { get; set; }

        public string Title { get; set; }

        public decimal? DoctorAverageRate { get; set; }
        /// <summary>
        /// Read-only alias of DoctorAverageRate, so it is null whenever no average is set.
        /// </summary>
        public decimal? DoctorRate
        {
            get => DoctorAverageRate;
        }

        public string NoRatingUser { get; set; }

        public string TitleRelatedToGender { get; set; }

        public int? GenderID { get; set; }
        /// <summary>
        /// HospitalsCount is set on its own and is never derived from HospitalDataList.
        /// </summary>
        public int HospitalsCount { get; set; }
        public string icon { get; set; }
        public string SearchTextUI { get; set; }
        public DefaultImagesUIModel DefaultImagesModel { get; set; }
        public string Logo { get; set; }
        public List<UIHospitalclass> HospitalDataList { get; set; }

    }

    /// <summary>
    /// Name and logo string for one hospital in a doctor's HospitalDataList.
    /// </summary>
    public class UIHospitalclass
    {
        public string Hospitallogo { get; set; }
        public string HospitalName { get; set; }
    }

}
