namespace PHR_MVVM.Models.RiskAssessment
{
    using System.Collections.Generic;
    /// <summary>
    /// Question of a scored section, with its answers.
    /// </summary>
    public class QuestionsUIModel
    {
        public int id { get; set; }

        public string text { get; set; }

        public string type { get; set; }

        public bool required { get; set; }

        public List<AnswersUIModel> answers { get; set; }
    }
}
