/*
 * Holds a business unit with names in two languages, logo path, city, phone, default images and a
 * selection flag.
 */
using CustomActions.Common.Cache;

namespace PHR_MVVM.Models
{
    public class BusinessUnitUIModel : BaseModel
    {
        private bool _IsSelected;
        public int BU_ID { get; set; }
        public int CId { get; set; }
        /// <summary>
        /// Returns ArName only when ApplicationProperties.Language is exactly "ar" and EnName for
        /// any other code; it raises no notification, so a language switch shows only after
        /// rebinding.
        /// </summary>
        public string Name
        {
            get { return ApplicationProperties.Language == "ar" ? ArName : EnName; }
        }
        public string ArName { get; set; }
        public string EnName { get; set; }
        public int SourceID { get; set; }
        public bool IsActive { get; set; }
        public string HospitalLogoPath { get; set; }
        public int CityID { get; set; }
        public string PhoneNumber { get; set; }
        public DefaultImagesUIModel DefaultImagesModel { get; set; }
        /// <summary>
        /// The only notifying property here; setting the same value again raises no
        /// PropertyChanged.
        /// </summary>
        public bool IsSelected
        {
            get => _IsSelected;
            set => SetProperty(ref _IsSelected, value);
        }
    }
}
