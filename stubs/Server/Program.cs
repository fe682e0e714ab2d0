// Stand-in for the app's backend: routes /api/{name} and /DotCare/{name} to handlers by endpoint name.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Server
{
    /// <summary>One call: query keys and JSON body fields read case-insensitively.</summary>
    public class Req
    {
        public HttpContext Http { get; }
        public string[] Rest { get; }
        public JsonNode? Body { get; }
        /// <summary>The raw body, or the string itself when the body is a bare JSON string.</summary>
        public string Text { get; }
        /// <summary>The body's bytes as sent (uploads).</summary>
        public byte[] Raw { get; }
        /// <summary>The server's own address, ending in "/".</summary>
        public string Own => $"{Http.Request.Scheme}://{Http.Request.Host}/";

        public Req(HttpContext http, string? rest, JsonNode? body, string text, byte[]? raw = null)
        {
            Raw = raw ?? Array.Empty<byte>();
            Http = http;
            Rest = string.IsNullOrEmpty(rest) ? Array.Empty<string>() : rest.Split('/');
            Body = body;
            Text = text;
        }

        public string? this[string key]
        {
            get
            {
                foreach (var q in Http.Request.Query)
                    if (string.Equals(q.Key, key, StringComparison.OrdinalIgnoreCase)) return q.Value.ToString();
                if (Body is JsonObject o)
                    foreach (var p in o)
                        if (string.Equals(p.Key, key, StringComparison.OrdinalIgnoreCase))
                            return p.Value is JsonValue v && v.TryGetValue<string>(out var s) ? s : p.Value?.ToJsonString();
                return null;
            }
        }

        public T? As<T>() => Body is JsonObject o ? o.Deserialize<T>(Store.Json) : default;
    }

    public static partial class Program
    {
        static object Env(int statusCode, object? result) => new { StatusCode = statusCode, Result = result };
        static object Ok(object? result) => Env(200, result);
        static string NewId(string? id) => string.IsNullOrEmpty(id) ? Guid.NewGuid().ToString() : id;

        /// <summary>Endpoint name (the URI constant's name) → handler. A handler may return an IResult to answer outside the JSON envelope.</summary>
        static readonly Dictionary<string, Func<Req, Store, object?>> AccountHandlers = new(StringComparer.OrdinalIgnoreCase)
        {
            ["GetDomainsURL"] = (r, s) => Ok(new
            {
                OnlineBookingBaseURL = r.Own,
                OnlineBookingUIDomain = r.Own,
                PaymentURL = r.Own + "payment",
                viewQueueArURL = r.Own + "queue/view/ar",
                viewQueueEnURL = r.Own + "queue/view/en",
                queueHomePageURL = r.Own + "queue",
                queueNumberArURL = r.Own + "queue/number/ar",
                queueNumberEnURL = r.Own + "queue/number/en",
            }),
            ["IsUserExistUrl"] = (r, s) => Ok(s.Find(r["MobilePhoneOrEmail"]) != null),
            ["CreateUserUrl"] = (r, s) =>
            {
                var u = r.As<Account>()!;
                // The app sends the new id (a GUID it made); one is made here when it does not.
                u.ID = NewId(u.ID);
                u.JwtSecurityToken = Store.NewToken();
                u.IsVerified = false;
                u.IsActive = true;
                u.CreatedDate = DateTime.Now;
                s.Users.Add(u);
                s.IssueCode(u);
                return Ok(u.Public());
            },
            ["VerifyAccount"] = (r, s) =>
            {
                var u = s.FindById(r["UserId"]);
                if (u == null || u.VerificationCode != r["verificationCode"]) return Env(404, false);
                u.IsVerified = true;
                return Ok(true);
            },
            ["ResendVerificationCode"] = (r, s) =>
            {
                var u = s.FindById(r["UserId"]);
                if (u == null) return Env(404, "User not found");
                s.IssueCode(u);
                return Ok("Verification code sent");
            },
            ["LoginURL"] = (r, s) =>
            {
                var u = s.Find(r["MobilePhoneOrEmail"]);
                if (u == null) return Env(400, new { IsPasswordError = false, Message = "No account with this mobile number or e-mail" });
                if (u.Password != r["Password"]) return Env(400, new { IsPasswordError = true, Message = "Wrong password" });
                u.JwtSecurityToken = Store.NewToken();
                return Ok(u.Public());
            },
            // Answers the user id, which the app keeps for the verification and new-password steps; null when no account matches.
            ["ForgetPass1Url"] = (r, s) =>
            {
                var u = s.Find(r["MobilePhoneOrEmail"]);
                if (u == null) return Env(404, null);
                s.IssueCode(u);
                return Ok(u.ID);
            },
            ["SetNewPassword"] = (r, s) =>
            {
                var u = s.FindById(r["userId"]);
                if (u == null) return Env(404, null);
                u.Password = r["newPassWord"];
                return Ok("Password changed");
            },
            ["NotifyRegisterURL"] = (r, s) =>
            {
                s.Devices[r["DeviceId"] ?? ""] = r.Body?.DeepClone();
                return Ok(true);
            },
            // Finds the account by provider key and type, or creates it (already verified by the provider).
            ["CreateSocialUserUrl"] = (r, s) =>
            {
                var m = r.As<Account>()!;
                var u = s.Users.FirstOrDefault(x => !string.IsNullOrEmpty(x.ProviderKey) && x.ProviderKey == m.ProviderKey && x.ProviderType == m.ProviderType);
                if (u == null)
                {
                    u = m;
                    u.ID = NewId(u.ID);
                    u.IsVerified = true;
                    u.IsActive = true;
                    u.CreatedDate = DateTime.Now;
                    s.Users.Add(u);
                }
                u.JwtSecurityToken = Store.NewToken();
                return Ok(u.Public());
            },
            ["CheckIfSocialUserExist"] = (r, s) =>
            {
                var u = s.Users.FirstOrDefault(x => !string.IsNullOrEmpty(x.ProviderKey) && x.ProviderKey == r["Key"] && x.ProviderType == r["pType"]);
                return Ok(new { user = u?.Public(), isSocialUser = u != null });
            },
        };

        static readonly Dictionary<string, Func<Req, Store, object?>> Handlers = new(StringComparer.OrdinalIgnoreCase);

        /// <summary>Builds the server (not started: call Start/StartAsync/Run). Its store: app.Services.GetRequiredService&lt;Store&gt;().</summary>
        public static WebApplication Create(string url, TextWriter? log = null, string? seedPath = null)
        {
            foreach (var area in new[] { AccountHandlers, ProfileHandlers, BookingHandlers, ReservationHandlers, MedicalRecordHandlers, CareCalendarHandlers, HomeCareHandlers, QueueHandlers, OfferHandlers, ArticleHandlers, RiskHandlers, EngagementHandlers })
                foreach (var (name, handler) in area) Handlers[name] = handler;
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls(url);
            var store = new Store(seedPath ?? Path.Combine(AppContext.BaseDirectory, "seed.json"), log ?? Console.Out);
            builder.Services.AddSingleton(store);
            var app = builder.Build();
            app.MapMethods("/api/{name}/{**rest}", new[] { "GET", "POST" }, Handle);
            app.MapMethods("/DotCare/{name}/{**rest}", new[] { "GET", "POST" }, Handle);
            // Files the app uploaded or the server made (attachments, lab reports, profile pictures, reservation files).
            app.MapGet("/files/{**path}", (string path, Store s) => (path.StartsWith("records/") ? s.RecordFile(path.Split('/').Last()) : s.PfFile(path)) is { } b ? Results.Bytes(b) : Results.NotFound());
            // The pages GetDomainsURL names (payment, queue) and any other address: a plain page.
            app.MapFallback((HttpContext c) => Results.Content($"<html><body><h1>{c.Request.Path}</h1></body></html>", "text/html"));
            return app;
        }

        static async Task<IResult> Handle(HttpContext ctx, string name, string? rest, Store store)
        {
            var raw = new MemoryStream();
            await ctx.Request.Body.CopyToAsync(raw);
            var text = System.Text.Encoding.UTF8.GetString(raw.ToArray());
            JsonNode? body = null;
            try { body = text.Length > 0 ? JsonNode.Parse(text) : null; } catch (JsonException) { }
            if (body is JsonValue v && v.TryGetValue<string>(out var str)) text = str;
            if (!Handlers.TryGetValue(name, out var handler)) return Results.Json(Env(404, null), Store.Json);
            object? answer;
            lock (store) answer = handler(new Req(ctx, rest, body, text, raw.ToArray()), store);
            return answer as IResult ?? Results.Json(answer, Store.Json);
        }

        public static void Main(string[] args)
        {
            var i = Array.IndexOf(args, "--urls");
            var url = i >= 0 && i + 1 < args.Length ? args[i + 1] : "http://127.0.0.1:5080";
            var app = Create(url);
            app.Start();
            Console.WriteLine($"Backend stand-in listening on {url}");
            app.WaitForShutdown();
        }
    }
}
