/*
 * Holds one advice text with its type and the image shown for that type.
 */
namespace PHR_MVVM.Business.Models.RiskAssessment
{
    public class Advices
    {
        public int id { get; set; }
        public string advice { get; set; }
        public string type { get; set; }
        public string type_image { get; set; }
    }
}
