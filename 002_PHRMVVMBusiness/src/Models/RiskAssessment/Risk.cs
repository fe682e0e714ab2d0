using System.Collections.Generic;

namespace PHR_MVVM.Business.Models.RiskAssessment
{
    /// <summary>
    /// The assessment a result belongs to, with its scored sections.
    /// </summary>
    public class Risk
    {
        public int id { get; set; }
        public string title { get; set; }
        public int speciality_id { get; set; }
        public int country_id { get; set; }
        public List<Sections> sections { get; set; }
    }
}
