/*
 * Describes a payment method set up for a country and consultation type: Arabic and English names,
 * icon path, related ids with English names, and whether payment happens online.
 */
namespace PHR_MVVM.Business.Models
{
    public class PaymentMethodConfigurationDto
    {
        public int Id { get; set; }
        public string ArName { get; set; }
        public string EnName { get; set; }
        public string IconPath { get; set; }
        public short CountryId { get; set; }
        public string CountryEnName { get; set; }

        public int ConsultationTypeId { get; set; }
        public string ConsultaionTypeEnName { get; set; }

        public int PaymentMethodId { get; set; }
        public string PaymentMethodEnName { get; set; }

        public bool IsOnlinePayment { get; set; }
    }
}
