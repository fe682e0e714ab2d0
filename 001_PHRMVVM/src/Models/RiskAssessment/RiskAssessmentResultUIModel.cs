/*
 * Result shapes for a single risk assessment: average safe and risk scores, risk and lead details,
 * a recommended message, and articles and recipes grouped by range. Every member is a plain
 * auto-property with no notification or validation, and lists stay null until assigned.
 */
namespace PHR_MVVM.Models.RiskAssessment
{
    using System;
    using System.Collections.Generic;
    public class SingleRiskAssessmentResultUIModel
    {
        /// <summary>
        /// safe_avg and risk_avg are floats. SectionsUIModel uses the same names and places
        /// safe_avg into bands at 33 and 66.
        /// </summary>
        public float safe_avg { get; set; }

        public float risk_avg { get; set; }

        public List<ArticlesUIModel> articles { get; set; }

        public RiskUIModel risk { get; set; }

        public LeadUIModel lead { get; set; }

        public string recommended_message { get; set; }

        /// <summary>
        /// Each range entry groups its own articles and recipes, separately from the top-level
        /// articles list.
        /// </summary>
        public List<RangeRecommendationsUIModel> range_recommendations { get; set; }
    }

    public class RangeRecommendationsUIModel
    {
        public List<ArticlesUIModel> articles { get; set; }
        public List<RecipesUIModel> recipes { get; set; }
    }
    /// <summary>
    /// Recipe entry whose created_at, duration, views and age_range are strings, while likes is an
    /// int.
    /// </summary>
    public class RecipesUIModel
    {
        public int id { get; set; }

        public string title { get; set; }

        public string created_at { get; set; }

        /// <summary>
        /// Each AttachmentsUIModel can supply a display image through its ImageOfArticle property.
        /// </summary>
        public List<AttachmentsUIModel> attachment { get; set; }

        public string description { get; set; }

        public string duration { get; set; }

        public string age_range { get; set; }

        public string repeates { get; set; }

        public List<string> references { get; set; }

        public string views { get; set; }

        public List<CategoryUIModel> categories { get; set; }

        public List<TagsUIModel> tags { get; set; }

        public int likes { get; set; }

        public bool user_like { get; set; }

        public bool favorite { get; set; }
    }

    /// <summary>
    /// Article entry. Its published_date is a DateTime, whereas recipes keep created_at as a
    /// string.
    /// </summary>
    public class ArticlesUIModel
    {
        public int id { get; set; }

        public string title { get; set; }

        public DateTime published_date { get; set; }

        public string read_duration { get; set; }

        public List<TagsUIModel> tags { get; set; }

        public List<AttachmentsUIModel> attachment { get; set; }

        /// <summary>
        /// An article has a single category, whereas a recipe lists several.
        /// </summary>
        public CategoryUIModel category { get; set; }

        public string author { get; set; }

        public List<string> references { get; set; }

        public string views { get; set; }

        public int likes { get; set; }

        public bool user_like { get; set; }

        public bool favorite { get; set; }
    }
}
