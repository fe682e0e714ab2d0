namespace PHR_MVVM.Business.Models.RiskAssessment
{
    /// <summary>
    /// The person an assessment was submitted for.
    /// </summary>
    public class Lead
    {
        public int id { get; set; }
        public string name { get; set; }
        public string phone { get; set; }
        public string email { get; set; }
    }
}
