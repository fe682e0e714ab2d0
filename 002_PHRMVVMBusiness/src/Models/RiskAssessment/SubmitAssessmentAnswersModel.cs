using System.Collections.ObjectModel;

namespace PHR_MVVM.Business.Models.RiskAssessment
{
    /// <summary>
    /// The answers of one assessment and the person they are submitted for.
    /// </summary>
    public class SubmitAssessmentAnswersModel
    {
        public int risk_id { get; set; }
        public string email { get; set; }
        public string name { get; set; }
        public string phone { get; set; }
        public ObservableCollection<QuestionAnswer> data { get; set; }
    }
}
