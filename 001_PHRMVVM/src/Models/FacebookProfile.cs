/*
 * Maps a Facebook profile JSON response with Newtonsoft.Json: snake_case fields such as last_name,
 * first_name and is_silhouette get explicit names, while the nested picture object fills Picture
 * and then Data with the image url and size.
 */
using Newtonsoft.Json;

namespace PHR_MVVM.Models
{
    public class FacebookProfile
    {
        public string Email { get; set; }
        public string Id { get; set; }
        [JsonProperty("last_name")]
        public string LastName { get; set; }
        [JsonProperty("first_name")]
        public string FirstName { get; set; }
        public Picture Picture { get; set; }
    }

    public class Picture
    {
        public Data Data { get; set; }

    }

    public class Data
    {
        [JsonProperty("is_silhouette")]
        public bool IsSilhouette { get; set; }
        public int Height { get; set; }
        public string Url { get; set; }
        public int Width { get; set; }
    }
}
