using System.Collections.Generic;

namespace PHR_MVVM.Business.Models.RiskAssessment
{
    /// <summary>
    /// A question of a scored section, with its answers.
    /// </summary>
    public class Questions
    {
        public int id { get; set; }
        public string text { get; set; }
        public string type { get; set; }
        public bool required { get; set; }
        public List<Answers> answers { get; set; }
    }
}
