namespace PHR_MVVM.Models.RiskAssessment
{
    /// <summary>
    /// The person an assessment was submitted for.
    /// </summary>
    public class LeadUIModel
    {
        public int id { get; set; }

        public string name { get; set; }

        public string phone { get; set; }

        public string email { get; set; }
    }
}
