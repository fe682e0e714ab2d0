// Stand-in for the app's backend: notifications, rating, complaints, gamification, home cards, logged exceptions (store).
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Server
{
    /// <summary>A text in English and Arabic ({"en": ..., "ar": ...} in the seed).</summary>
    public static class EngagementText
    {
        public static string? Pick(Dictionary<string, string>? t, string? lang) =>
            t == null ? null : t.TryGetValue(lang == "ar" ? "ar" : "en", out var v) ? v : t.Values.FirstOrDefault();
    }

    public class EngagementNotification
    {
        public int Id { get; set; }
        public string? UserId { get; set; }
        public int TypeId { get; set; }
        public string? TypeCode { get; set; }
        public Dictionary<string, string>? Title { get; set; }
        public Dictionary<string, string>? Message { get; set; }
        public string? IconPath { get; set; }
        /// <summary>Seed only: the age of the notification when the server starts.</summary>
        public int HoursAgo { get; set; }
        public DateTime CreationDate { get; set; }
        public bool IsSeen { get; set; }
    }

    public class GamificationBadge
    {
        public int id { get; set; }
        /// <summary>"voucher" (bought with points) or "courage" (earned by actions).</summary>
        public string? kind { get; set; }
        public string? nameAr { get; set; }
        public string? nameEn { get; set; }
        public string? messageAr { get; set; }
        public string? messageEn { get; set; }
        public string? imagePath { get; set; }
        public int requiredPoints { get; set; }
    }

    /// <summary>An action that earns points, and the courage badge it gives the first time.</summary>
    public class GamificationAction
    {
        public int id { get; set; }
        public string? nameAr { get; set; }
        public string? nameEn { get; set; }
        public string? messageAr { get; set; }
        public string? messageEn { get; set; }
        public int points { get; set; }
        public int? badgeId { get; set; }
    }

    public class GamificationScore
    {
        public int points { get; set; }
        /// <summary>Owned badge id → the date it was earned or redeemed.</summary>
        public Dictionary<int, DateTime> owned { get; set; } = new();
    }

    public partial class Store
    {
        List<EngagementNotification>? _notifications;
        List<GamificationBadge>? _badges;
        List<GamificationAction>? _gamificationActions;
        Dictionary<string, GamificationScore>? _scores;

        public List<EngagementNotification> Notifications => _notifications ??= (Seed["Notifications"]?.Deserialize<List<EngagementNotification>>(Json) ?? new())
            .Select(n => { n.CreationDate = DateTime.Now.AddHours(-n.HoursAgo); return n; }).ToList();
        public JsonArray RateTopics => Seed["RateTopics"]?.AsArray() ?? new();
        public JsonArray HomeCards => Seed["HomeCards"]?.AsArray() ?? new();
        public List<GamificationBadge> Badges => _badges ??= Seed["GamificationBadges"]?.Deserialize<List<GamificationBadge>>(Json) ?? new();
        public List<GamificationAction> GamificationActions => _gamificationActions ??= Seed["GamificationActions"]?.Deserialize<List<GamificationAction>>(Json) ?? new();
        Dictionary<string, GamificationScore> Scores => _scores ??= Seed["GamificationScores"]?.Deserialize<Dictionary<string, GamificationScore>>(Json) ?? new();

        /// <summary>Submitted ratings, missed-visit reasons and complaints, as the app sent them.</summary>
        public List<JsonNode?> Feedbacks { get; } = new();
        public List<JsonNode?> MissedReasons { get; } = new();
        public List<JsonNode?> Complaints { get; } = new();
        /// <summary>Exceptions the app reported through the Log endpoint ("ClassName: Message").</summary>
        public List<string> AppExceptions { get; } = new();

        public GamificationScore ScoreOf(string? userId)
        {
            if (!Scores.TryGetValue(userId ?? "", out var sc)) Scores[userId ?? ""] = sc = new GamificationScore();
            return sc;
        }

        /// <summary>Adds an unseen notification for a user (other areas may call it when something happens for the user).</summary>
        public void AddNotification(string? userId, int typeId, string typeCode, string titleEn, string titleAr, string messageEn, string messageAr, string iconPath)
        {
            Notifications.Add(new EngagementNotification
            {
                Id = Notifications.Select(n => n.Id).DefaultIfEmpty(0).Max() + 1,
                UserId = userId, TypeId = typeId, TypeCode = typeCode, IconPath = iconPath, CreationDate = DateTime.Now,
                Title = new() { ["en"] = titleEn, ["ar"] = titleAr },
                Message = new() { ["en"] = messageEn, ["ar"] = messageAr },
            });
        }
    }
}
