namespace PHR_MVVM.Models.RiskAssessment
{
    using System.Collections.ObjectModel;
    /// <summary>
    /// Questionnaire of one assessment: sections hold the questions, and advices are shown with the
    /// result.
    /// </summary>
    public class RiskQuestionsModelUI
    {
        public int id { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        public string image { get; set; }
        public bool booking { get; set; }
        public int speciality_id { get; set; }
        public int country_id { get; set; }
        public ObservableCollection<SectionUI> sections { get; set; }
        public ObservableCollection<AdviceUI> advices { get; set; }
    }
}
