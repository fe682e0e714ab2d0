/*
 * Holds one business unit's ids, Arabic, English and general names, active flag, city, phone
 * number, logo path and a default image entry pairing a type with a path.
 */
namespace PHR_MVVM.Business.Models
{
    public class BusinessUnitModel
    {
        public int BU_ID { get; set; }
        public int CId { get; set; }
        public string Name { get; set; }
        public string ArName { get; set; }
        public string EnName { get; set; }
        public int SourceID { get; set; }
        public bool IsActive { get; set; }
        public string HospitalLogoPath { get; set; }
        public int CityID { get; set; }
        public string PhoneNumber  { get; set; }
        public DefaultImagesModel DefaultImagesModel { get; set; }
    }
}
