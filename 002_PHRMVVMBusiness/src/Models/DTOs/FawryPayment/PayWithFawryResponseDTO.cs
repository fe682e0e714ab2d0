/*
 * Holds a payment invoice result: the invoice id, a URL, the customer's name and phone, and the
 * service name with a nullable price.
 */
namespace PHR_MVVM.Business.Models.DTOs.FawryPayment
{
    public class PayWithFawryResponseDTO
    {
        public string InvoiceId { get; set; }
        public string Url { get; set; }
        public string CustomerName { get; set; }
        public string CustomerPhone { get; set; }
        public string ServiceName { get; set; }
        public double? ServicePrice { get; set; }
    }  

}
