/*
 * Holds the app's enums, including a booking service type, Offer, valued 1.
 */
namespace CustomActions.Common.Enums
{
    public static class Enums
    {
        public enum BookingServiceType { Offer = 1 }
    }
}
