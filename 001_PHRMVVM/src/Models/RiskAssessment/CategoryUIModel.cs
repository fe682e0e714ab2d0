namespace PHR_MVVM.Models.RiskAssessment
{
    /// <summary>
    /// Category of a recommended article or recipe.
    /// </summary>
    public class CategoryUIModel
    {
        public int id { get; set; }

        public string title { get; set; }
    }
}
