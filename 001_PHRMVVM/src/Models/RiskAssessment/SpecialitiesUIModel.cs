/*
 * Speciality entry with flags for physical, online and home care visits.
 */
namespace PHR_MVVM.Models.RiskAssessment
{
    using CustomActions.Common.Translation.Resx;
    using PHR_MVVM.CustomComponents;
    public class SpecialitiesUIModel
    {
        public int SpecialityId { get; set; }

        public string SpecialtyName { get; set; }

        public string ImagePath { get; set; }

        public bool IsPhysical { get; set; }

        public bool IsOnline { get; set; }

        public bool IsHomeCare { get; set; }

        /// <summary>
        /// Inserts SpecialtyName into the localized Assessments format string on each read; a null
        /// name is formatted as an empty string.
        /// </summary>
        public string SpecialtyNameWithAssessment { get => string.Format(Resource.Assessments, SpecialtyName); }

        public SheetContainer SheetContainer { get; set; }
    }
}
