/*
 * Questionnaire section holding an ObservableCollection of QuestionUI items and a plain isDone
 * flag.
 */
namespace PHR_MVVM.Models.RiskAssessment
{
    using System.Collections.ObjectModel;

    public class SectionUI
    {
        public int id { get; set; }
        public string title { get; set; }
        public ObservableCollection<QuestionUI> questions { get; set; }
        public bool isDone { get; set; }
    }
}
