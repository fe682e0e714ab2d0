namespace PHR_MVVM.Models.RiskAssessment
{
    using System.Collections.Generic;
    /// <summary>
    /// The assessment a result belongs to, with its scored sections.
    /// </summary>
    public class RiskUIModel
    {
        public int id { get; set; }

        public string title { get; set; }

        public int speciality_id { get; set; }

        public int country_id { get; set; }

        public List<SectionsUIModel> sections { get; set; }
    }
}
