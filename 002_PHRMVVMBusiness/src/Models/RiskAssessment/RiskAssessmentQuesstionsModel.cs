/*
 * Models a risk assessment questionnaire as a tree: the assessment holds sections, each section
 * holds questions, each question holds scored answers, with advice entries beside them. The
 * collections are ObservableCollection, so bound views update when items are added or removed. The
 * result types group averages, articles, risk and lead data, a recommended message and per-range
 * recommendations of articles and recipes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PHR_MVVM.Business.Models.RiskAssessment
{

    public class RiskAssessmentQuesstionsModel
    {
        public int id { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        public string image { get; set; }
        public bool booking { get; set; }
        public int speciality_id { get; set; }
        public int country_id { get; set; }
        public ObservableCollection<Section> sections { get; set; }
        public ObservableCollection<Advice> advices { get; set; }
    }

    public class Section
    {
        public int id { get; set; }
        public string title { get; set; }
        public ObservableCollection<Question> questions { get; set; }
        /// <summary>
        /// A settable flag stored on the section itself, independent of whether its questions have
        /// answers.
        /// </summary>
        public bool isDone { get; set; }

    }

    public class Question
    {
        public int id { get; set; }
        public string text { get; set; }
        public string type { get; set; }
        public bool required { get; set; }
        public string section_name { get; set; }
        public ObservableCollection<Answer> answers { get; set; }
    }

    public class Answer
    {
        public int id { get; set; }
        public string text { get; set; }
        /// <summary>
        /// Integer value attached to picking this answer.
        /// </summary>
        public int score { get; set; }
    }

    public class Advice
    {
        public int id { get; set; }
        public string advice { get; set; }
        public string type { get; set; }
        public string type_image { get; set; }
    }

    #region RiskAssessmentResult

    public class SingleRiskAssessmentResult
    {
        /// <summary>
        /// Float averages, so fractional values such as 2.5 are kept.
        /// </summary>
        public float safe_avg { get; set; }
        public float risk_avg { get; set; }
        public List<Articles> Articles { get; set; }
        public Risk risk { get; set; }
        public Lead lead { get; set; }
        public string recommended_message { get; set; }
        public List<RangeRecommendations> rangeRecommendations { get; set; }
    }


    public class RangeRecommendations
    {
        public List<Articles> Articles { get; set; }
        public List<Recipes> recipes { get; set; }
    }

    #endregion
}
