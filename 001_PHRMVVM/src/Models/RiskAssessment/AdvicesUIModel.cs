/*
 * Plain advice record with an id, text, type and type image name.
 */
namespace PHR_MVVM.Models.RiskAssessment
{
    public class AdvicesUIModel
    {
        public int id { get; set; }
        public string advice { get; set; }
        public string type { get; set; }
        public string type_image { get; set; }
    }
}
