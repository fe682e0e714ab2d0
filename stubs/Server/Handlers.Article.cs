// Stand-in for the app's backend: articles (endpoints.md §9).
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Server
{
    public static partial class Program
    {
        /// <summary>An article as the app's Articles list item, with the caller's like and favourite.</summary>
        static object ArticleCard(Store s, ArticleItem a, string? userId, string own) => new
        {
            a.id, a.title, a.slug, a.author_id, a.published_date, image = own + a.image, a.image_alt, a.image_title, a.short_description,
            a.duration, a.is_new, likes = a.likes + a.liked_by.Count, a.shares, comments = s.ArticleComments.Count(c => c.article_id == a.id),
            user_like = !string.IsNullOrEmpty(userId) && a.liked_by.Contains(userId),
            user_favorite = !string.IsNullOrEmpty(userId) && a.favorite_of.ContainsKey(userId),
            a.category, a.main_tag, a.tags,
        };

        static bool ArticleMatches(ArticleItem a, string q) =>
            new[] { a.title, a.short_description, a.category?.name, a.main_tag?.name }.Concat(a.tags.Select(t => t.name))
                .Any(t => t != null && t.Contains(q.Trim(), StringComparison.OrdinalIgnoreCase));

        static object ArticleStatus(bool ok, string message) => new { status = ok ? "success" : "error", message };

        static object CommentModel(ArticleComment c) => new { c.id, c.name, c.avatar, c.content, c.published_at, c.updated_at };

        static readonly Dictionary<string, Func<Req, Store, object?>> ArticleHandlers = new(StringComparer.OrdinalIgnoreCase)
        {
            // Newest first, searched in titles, descriptions, categories and tags; paged as the app's ArticleResponseModel.
            ["GetArticles"] = (r, s) =>
            {
                var q = r["search"];
                var page = Math.Max(1, EngInt(r["page"]));
                var per = EngInt(r["perPage"]) is > 0 and var p ? p : 10;
                var found = s.Articles.Where(a => string.IsNullOrWhiteSpace(q) || ArticleMatches(a, q)).OrderByDescending(a => a.published_date).ToList();
                var last = Math.Max(1, (found.Count + per - 1) / per);
                var items = found.Skip((page - 1) * per).Take(per).Select(a => ArticleCard(s, a, r["userId"], r.Own)).ToList();
                string Url(int n) => $"{r.Own}api/GetArticles?page={n}";
                return new
                {
                    data = items,
                    links = new { first = Url(1), last = Url(last), prev = page > 1 ? Url(page - 1) : null, next = page < last ? Url(page + 1) : null },
                    meta = new
                    {
                        current_page = page, from = items.Count > 0 ? (page - 1) * per + 1 : (int?)null, last_page = last,
                        links = Enumerable.Range(1, last).Select(n => new { url = Url(n), label = n.ToString(), active = n == page }),
                        path = r.Own + "api/GetArticles", per_page = per, to = items.Count > 0 ? (page - 1) * per + items.Count : (int?)null, total = found.Count,
                    },
                };
            },
            // The app compares these messages with its own resource texts in the language it sent.
            ["LikeOrUnlikeArticle"] = (r, s) =>
            {
                var a = s.Articles.FirstOrDefault(x => x.id == EngInt(r["id"]));
                var user = r["userId"];
                var ar = r["lang"] == "ar";
                if (a == null || string.IsNullOrEmpty(user)) return ArticleStatus(false, ar ? "المقال غير موجود" : "Article not found");
                if (EngTrue(r["like"])) { a.liked_by.Add(user); return ArticleStatus(true, ar ? "تم الإعجاب بالمقال" : "Article liked"); }
                a.liked_by.Remove(user);
                return ArticleStatus(true, ar ? "تم إلغاء الإعجاب بالمقال" : "Article unliked");
            },
            ["AddArticleToFavoriteOrNot"] = (r, s) =>
            {
                var a = s.Articles.FirstOrDefault(x => x.id == EngInt(r["id"]));
                var user = r["userId"];
                var ar = r["lang"] == "ar";
                if (a == null || string.IsNullOrEmpty(user)) return ArticleStatus(false, ar ? "المقال غير موجود" : "Article not found");
                if (EngTrue(r["favorite"])) { a.favorite_of[user] = DateTime.Now; return ArticleStatus(true, ar ? "تمت إضافة المقال إلى المفضلة" : "Article added to favorites"); }
                a.favorite_of.Remove(user);
                return ArticleStatus(true, ar ? "تمت إزالة المقال من المفضلة" : "Article removed from favorites");
            },
            // The list item fields plus the body, category counts, SEO and up to five related articles (same category or a shared tag).
            ["DetailsOfArticle"] = (r, s) =>
            {
                var a = s.Articles.FirstOrDefault(x => x.id == EngInt(r["id"]));
                if (a == null) return new { Data = (object?)null };
                var d = JsonSerializer.SerializeToNode(ArticleCard(s, a, r["userId"], r.Own), Store.Json)!.AsObject();
                var inCategory = s.Articles.Where(x => x.category?.id == a.category?.id).ToList();
                d["speciality_id"] = a.speciality_id;
                d["seo"] = JsonSerializer.SerializeToNode(a.seo, Store.Json);
                d["category"] = JsonSerializer.SerializeToNode(new
                {
                    id = a.category?.id ?? 0, name = a.category?.name, slug = a.category?.slug, articles_count = inCategory.Count,
                    main_tags = inCategory.Where(x => x.main_tag != null).GroupBy(x => x.main_tag!.id).Select(g => new { id = g.Key, g.First().main_tag!.name, articles_count = g.Count() }),
                }, Store.Json);
                d["related_articles"] = JsonSerializer.SerializeToNode(s.Articles
                    .Where(x => x.id != a.id && (x.category?.id == a.category?.id || x.tags.Any(t => a.tags.Any(u => u.id == t.id))))
                    .OrderByDescending(x => x.published_date).Take(5).Select(x => ArticleCard(s, x, r["userId"], r.Own)), Store.Json);
                d["body"] = a.body;
                return new { Data = d };
            },
            // The user's favourites, latest added first, ten a page.
            ["FavoriteArticles"] = (r, s) =>
            {
                var user = r["userId"] ?? "";
                var page = Math.Max(1, EngInt(r["page"]));
                return new
                {
                    Data = s.Articles.Where(a => a.favorite_of.ContainsKey(user)).OrderByDescending(a => a.favorite_of[user]).Skip((page - 1) * 10).Take(10).Select(a => new
                    {
                        a.id, a.title, a.slug, a.published_date, likes = a.likes + a.liked_by.Count, a.shares, image = r.Own + a.image,
                        comments = s.ArticleComments.Count(c => c.article_id == a.id), user_like = a.liked_by.Contains(user), user_favorite = true,
                        a.duration, a.tags, category = new { id = a.category?.id ?? 0, title = a.category?.name },
                    }).ToList(),
                };
            },
            // Newest first, three a page (the app shows the first three and asks for more).
            ["GetCommentsOfArticle"] = (r, s) =>
            {
                const int per = 3;
                var id = EngInt(r["articleId"]);
                var page = Math.Max(1, EngInt(r["page"]));
                var all = s.ArticleComments.Where(c => c.article_id == id).OrderByDescending(c => c.published_at).ToList();
                var pages = Math.Max(1, (all.Count + per - 1) / per);
                var items = all.Skip((page - 1) * per).Take(per).Select(CommentModel).ToList();
                return new
                {
                    status = "success", message = "",
                    pagination = new
                    {
                        total = all.Count, count = items.Count, per_page = per, current_page = page, total_pages = pages,
                        next_page_url = page < pages ? $"{r.Own}api/GetCommentsOfArticle?articleId={id}&page={page + 1}" : null,
                    },
                    data = items,
                };
            },
            // The comment carries the author's name and photo name from the account.
            ["AddCommentsToArticle"] = (r, s) =>
            {
                var a = s.Articles.FirstOrDefault(x => x.id == EngInt(r["articleId"]));
                var u = s.FindById(r["userId"]);
                if (a == null || u == null || string.IsNullOrWhiteSpace(r["content"])) return new { status = "error", message = "The comment could not be added", data = (object?)null };
                var c = new ArticleComment
                {
                    id = s.ArticleComments.Select(x => x.id).DefaultIfEmpty(0).Max() + 1, article_id = a.id, user_id = u.ID,
                    name = $"{u.FirstName} {u.SecondName}".Trim(), avatar = u.Photo, content = r["content"], published_at = DateTime.Now, updated_at = DateTime.Now,
                };
                s.ArticleComments.Add(c);
                return new { status = "success", message = "Comment added", data = CommentModel(c) };
            },
        };
    }
}
