/*
 * Holds a hospital's ids, full and short names in Arabic and English, and active and integration
 * flags. Emails, map link, logo path and address parts are typed object, so they keep whatever
 * value is assigned and need a cast or ToString before use as text.
 */
namespace PHR_MVVM.Business.Models
{
    public class GeneralHospitalModelDTO
    {
        public int BU_ID { get; set; }

        public int CountryId { get; set; }

        public string ArName { get; set; }

        public string EnName { get; set; }

        public object BusinessUnitName { get; set; }

        public bool IsActive { get; set; }

        public object CallCenterEmail { get; set; }

        public object DigitalMarketEmail { get; set; }

        public string ArShortName { get; set; }

        public string EnShortName { get; set; }

        public object MapLink { get; set; }

        public object HospitalLogoPath { get; set; }

        public object NeighborhoodEn { get; set; }

        public object NeighborhoodAr { get; set; }

        public object StreetEn { get; set; }

        public object StreetAr { get; set; }

        public bool ForIntegration { get; set; }

        public object OnlineConsultationCoordinatorEmail { get; set; }
    }
}
