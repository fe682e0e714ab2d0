namespace PHR_MVVM.Business.Models
{
    /// <summary>
    /// Service addresses the server hands out (online booking, payment, queue pages).
    /// </summary>
    public class DomainURLModel
    {
        public string OnlineBookingBaseURL { get; set; }
        public string OnlineBookingUIDomain { get; set; }
        public string PaymentURL { get; set; }
        public string viewQueueArURL { get; set; }
        public string viewQueueEnURL { get; set; }
        public string queueHomePageURL { get; set; }
        public string queueNumberArURL { get; set; }
        public string queueNumberEnURL { get; set; }
    }
}
