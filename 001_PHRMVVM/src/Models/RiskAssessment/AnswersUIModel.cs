/*
 * Answer record that pairs its text with a score and a list of advices, none of which is computed
 * here.
 */
namespace PHR_MVVM.Models.RiskAssessment
{
    using System.Collections.Generic;
    public class AnswersUIModel
    {
        public int id { get; set; }

        public string text { get; set; }

        public int score { get; set; }

        public List<AdvicesUIModel> advices { get; set; }
    }
}
