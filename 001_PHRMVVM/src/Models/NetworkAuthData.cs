/*
 * Plain holder for an email, a name and an id.
 */
namespace PHR_MVVM.Models
{
    public class NetworkAuthData
    {
        public string Email { get; set; }
        public string Name { get; set; }
        public string Id { get; set; }
    }
}
