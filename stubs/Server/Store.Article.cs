// Stand-in for the app's backend: articles, their likes, favourites and comments (store).
using System.Text.Json;

namespace Server
{
    public class ArticleTag
    {
        public int id { get; set; }
        public string? name { get; set; }
        public string? slug { get; set; }
    }

    public class ArticleSeo
    {
        public int id { get; set; }
        public string? title { get; set; }
        public string? keywords { get; set; }
        public string? description { get; set; }
    }

    public class ArticleItem
    {
        public int id { get; set; }
        public string? title { get; set; }
        public string? slug { get; set; }
        public int? author_id { get; set; }
        public DateTime published_date { get; set; }
        public int speciality_id { get; set; }
        public string? image { get; set; }
        public string? image_alt { get; set; }
        public string? image_title { get; set; }
        public string? short_description { get; set; }
        public string? body { get; set; }
        public int duration { get; set; }
        public bool is_new { get; set; }
        /// <summary>Likes and shares counted before the server started; the users' likes add to them.</summary>
        public int likes { get; set; }
        public int shares { get; set; }
        public ArticleTag? category { get; set; }
        public ArticleTag? main_tag { get; set; }
        public List<ArticleTag> tags { get; set; } = new();
        public ArticleSeo? seo { get; set; }
        public HashSet<string> liked_by { get; set; } = new();
        /// <summary>User id → when the article was added to the user's favourites.</summary>
        public Dictionary<string, DateTime> favorite_of { get; set; } = new();
    }

    public class ArticleComment
    {
        public int id { get; set; }
        public int article_id { get; set; }
        public string? user_id { get; set; }
        public string? name { get; set; }
        public string? avatar { get; set; }
        public string? content { get; set; }
        public DateTime published_at { get; set; }
        public DateTime updated_at { get; set; }
    }

    public partial class Store
    {
        List<ArticleItem>? _articles;
        List<ArticleComment>? _articleComments;
        public List<ArticleItem> Articles => _articles ??= Seed["Articles"]?.Deserialize<List<ArticleItem>>(Json) ?? new();
        public List<ArticleComment> ArticleComments => _articleComments ??= Seed["ArticleComments"]?.Deserialize<List<ArticleComment>>(Json) ?? new();
    }
}
