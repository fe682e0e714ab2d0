namespace PHR_MVVM.Business.Models.RiskAssessment
{
    /// <summary>
    /// Category of a recommended article or recipe.
    /// </summary>
    public class Category
    {
        public int id { get; set; }
        public string title { get; set; }
    }
}
