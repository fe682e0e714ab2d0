/*
 * Pairs a mobile number with a WhatsApp configuration flag.
 */
namespace PHR_MVVM.Business.Models
{
    public class WhatsupNumberModel
    {
        public string MobileNumber { get; set; }
        public bool WhatsAppConfiguration { get; set; }

    }
}
