// Stand-in for the app's backend: risk assessments, their questions and the submitted answers (store).
using System.Text.Json;

namespace Server
{
    public class RiskAdvice
    {
        public int id { get; set; }
        public Dictionary<string, string>? advice { get; set; }
        public string? type { get; set; }
        public string? type_image { get; set; }
    }

    /// <summary>An answer; its score counts towards the risk, and its advices are given when it is chosen.</summary>
    public class RiskAnswer
    {
        public int id { get; set; }
        public Dictionary<string, string>? text { get; set; }
        public int score { get; set; }
        public List<int> advice_ids { get; set; } = new();
    }

    /// <summary>type "radio" (one answer) or "checkbox" (several).</summary>
    public class RiskQuestion
    {
        public int id { get; set; }
        public Dictionary<string, string>? text { get; set; }
        public string? type { get; set; }
        public bool required { get; set; }
        public List<RiskAnswer> answers { get; set; } = new();
    }

    public class RiskSection
    {
        public int id { get; set; }
        public Dictionary<string, string>? title { get; set; }
        public List<RiskQuestion> questions { get; set; } = new();
    }

    public class RiskRecipe
    {
        public int id { get; set; }
        public Dictionary<string, string>? title { get; set; }
        public Dictionary<string, string>? description { get; set; }
        public string? createdAt { get; set; }
        public string? duration { get; set; }
        public string? ageRange { get; set; }
        public string? repeates { get; set; }
        public string? image { get; set; }
    }

    /// <summary>A band of the safe percentage (0-100) with its message and recipes.</summary>
    public class RiskRange
    {
        public float from { get; set; }
        public float to { get; set; }
        public Dictionary<string, string>? message { get; set; }
        public List<RiskRecipe> recipes { get; set; } = new();
    }

    public class RiskAssessment
    {
        public int id { get; set; }
        public long speciality_id { get; set; }
        public int country_id { get; set; }
        public Dictionary<string, string>? title { get; set; }
        public Dictionary<string, string>? description { get; set; }
        public string? image { get; set; }
        public bool booking { get; set; }
        public List<RiskAdvice> advices { get; set; } = new();
        public List<RiskSection> sections { get; set; } = new();
        public List<RiskRange> ranges { get; set; } = new();
    }

    /// <summary>A submitted assessment: who it is for and the chosen answers (question id → answer ids).</summary>
    public class RiskLead
    {
        public int id { get; set; }
        public int risk_id { get; set; }
        public string? name { get; set; }
        public string? phone { get; set; }
        public string? email { get; set; }
        public Dictionary<int, List<int>> answers { get; set; } = new();
        public DateTime created { get; set; }
    }

    /// <summary>The app's SubmitAssessmentAnswersModel.</summary>
    public class RiskSubmission
    {
        public int risk_id { get; set; }
        public string? name { get; set; }
        public string? phone { get; set; }
        public string? email { get; set; }
        public List<RiskQuestionAnswer> data { get; set; } = new();
    }

    public class RiskQuestionAnswer
    {
        public int question_id { get; set; }
        public List<int> answer_id { get; set; } = new();
    }

    public partial class Store
    {
        List<RiskAssessment>? _riskAssessments;
        public List<RiskAssessment> RiskAssessments => _riskAssessments ??= Seed["RiskAssessments"]?.Deserialize<List<RiskAssessment>>(Json) ?? new();
        public List<RiskLead> RiskLeads { get; } = new();
    }
}
