namespace PHR_MVVM.Models.RiskAssessment
{
    using System.Collections.Generic;
    /// <summary>
    /// An assessment offered for a specialty; the list shows its title.
    /// </summary>
    public class AssessmentOfSpecialityUIModel
    {
        public int id { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        public string image { get; set; }
        public bool booking { get; set; }
        public int speciality_id { get; set; }
        public int country_id { get; set; }
        public List<AdvicesUIModel> advices { get; set; }
    }
}
