// Stand-in for the app's backend: risk assessment (endpoints.md §10).
namespace Server
{
    public static partial class Program
    {
        /// <summary>The SecondBaseResponse envelope {Data}.</summary>
        static object RiskData(object? data) => new { Data = data };

        static object RiskAdviceModel(RiskAdvice a, string lang, string own) => new { a.id, advice = EngagementText.Pick(a.advice, lang), a.type, type_image = own + a.type_image };

        static object RiskHeader(RiskAssessment a, string lang, string own) => new
        {
            a.id, title = EngagementText.Pick(a.title, lang), description = EngagementText.Pick(a.description, lang), image = own + a.image,
            a.booking, a.speciality_id, a.country_id, advices = a.advices.Select(x => RiskAdviceModel(x, lang, own)),
        };

        /// <summary>Risk points of a question: the highest answer score ("radio") or all positive scores ("checkbox").</summary>
        static int RiskMax(RiskQuestion q) => q.type == "checkbox" ? q.answers.Sum(x => Math.Max(0, x.score)) : q.answers.Select(x => x.score).DefaultIfEmpty(0).Max();

        static List<RiskAnswer> RiskChosen(RiskQuestion q, RiskLead l) => l.answers.TryGetValue(q.id, out var ids) ? q.answers.Where(x => ids.Contains(x.id)).ToList() : new();

        /// <summary>The risk share in percent (0-100) of the chosen answers of some questions.</summary>
        static float RiskPercent(IEnumerable<RiskQuestion> qs, RiskLead l)
        {
            var max = qs.Sum(RiskMax);
            return max == 0 ? 0 : MathF.Round(Math.Min(max, qs.Sum(q => RiskChosen(q, l).Sum(x => x.score))) * 100f / max, 1);
        }

        /// <summary>An article in the risk service's shape.</summary>
        static object RiskArticle(ArticleItem a, string lang, string own) => new
        {
            a.id, a.title, a.published_date, read_duration = lang == "ar" ? $"{a.duration} دقائق" : $"{a.duration} min",
            tags = a.tags.Select(t => new { t.id, title = t.name, color = "#1AA1B0" }),
            attachment = new[] { new { images = new[] { own + a.image }, video = Array.Empty<string>() } },
            category = new { id = a.category?.id ?? 0, title = a.category?.name },
            references = Array.Empty<string>(), views = a.shares.ToString(), likes = a.likes + a.liked_by.Count, userLike = false, favorite = false,
        };

        static readonly Dictionary<string, Func<Req, Store, object?>> RiskHandlers = new(StringComparer.OrdinalIgnoreCase)
        {
            // The booking specialities that have an assessment in the country.
            ["GetSpecialities"] = (r, s) => RiskData(s.BkSpecialities
                .Where(sp => s.RiskAssessments.Any(a => a.speciality_id == sp.SpecialityId && a.country_id == EngInt(r["countryId"])))
                .Select(sp => new { sp.SpecialityId, SpecialtyName = r["language"] == "ar" ? sp.NameAr : sp.NameEn, sp.ImagePath, IsPhysical = true, IsOnline = true, sp.IsHomeCare })),
            ["GetAssessmentOfSpeciality"] = (r, s) => RiskData(s.RiskAssessments
                .Where(a => a.speciality_id.ToString() == r["specialityId"] && a.country_id == EngInt(r["countryId"]))
                .Select(a => RiskHeader(a, r["language"] ?? "en", r.Own))),
            ["GetQuestionsById"] = (r, s) =>
            {
                var a = s.RiskAssessments.FirstOrDefault(x => x.id == EngInt(r["riskAssessmentId"]));
                var lang = r["language"] ?? "en";
                if (a == null) return RiskData(null);
                return RiskData(new
                {
                    a.id, title = EngagementText.Pick(a.title, lang), description = EngagementText.Pick(a.description, lang), image = r.Own + a.image,
                    a.booking, a.speciality_id, a.country_id,
                    sections = a.sections.Select(sec => new
                    {
                        sec.id, title = EngagementText.Pick(sec.title, lang), isDone = false,
                        questions = sec.questions.Select(q => new
                        {
                            q.id, text = EngagementText.Pick(q.text, lang), q.type, q.required, section_name = EngagementText.Pick(sec.title, lang),
                            answers = q.answers.Select(x => new { x.id, text = EngagementText.Pick(x.text, lang), x.score }),
                        }),
                    }),
                    advices = a.advices.Select(x => RiskAdviceModel(x, lang, r.Own)),
                });
            },
            // Keeps the chosen answers (those that belong to their question) as a lead; the result is read with its id.
            ["SubmitAssessmentAnswers"] = (r, s) =>
            {
                var m = r.As<RiskSubmission>();
                var a = s.RiskAssessments.FirstOrDefault(x => x.id == m?.risk_id);
                if (m == null || a == null) return RiskData(null);
                var lead = new RiskLead { id = s.RiskLeads.Count + 1, risk_id = a.id, name = m.name, phone = m.phone, email = m.email, created = DateTime.Now };
                foreach (var qa in m.data)
                {
                    var q = a.sections.SelectMany(x => x.questions).FirstOrDefault(x => x.id == qa.question_id);
                    if (q != null) lead.answers[q.id] = qa.answer_id.Where(id => q.answers.Any(x => x.id == id)).Take(q.type == "radio" ? 1 : int.MaxValue).ToList();
                }
                s.RiskLeads.Add(lead);
                return RiskData(new { lead.id, lead.name, lead.phone, lead.email, age = (object?)null, gender = (object?)null });
            },
            // Scores each section and the whole (safe = 100 - risk), picks the band's message and recipes, and the speciality's articles.
            ["GetSingleRiskAssessmentResult"] = (r, s) =>
            {
                var lead = s.RiskLeads.FirstOrDefault(x => x.id == EngInt(r["leadId"]) && x.risk_id == EngInt(r["riskId"]));
                var a = s.RiskAssessments.FirstOrDefault(x => x.id == lead?.risk_id);
                if (lead == null || a == null) return RiskData(null);
                var lang = r["language"] ?? "en";
                var risk = RiskPercent(a.sections.SelectMany(x => x.questions), lead);
                var safe = MathF.Round(100 - risk, 1);
                var band = a.ranges.FirstOrDefault(x => safe >= x.from && safe <= x.to);
                var articles = s.Articles.Where(x => x.speciality_id == a.speciality_id).OrderByDescending(x => x.published_date).Select(x => RiskArticle(x, lang, r.Own)).ToList();
                return RiskData(new
                {
                    safe_avg = safe, risk_avg = risk, Articles = articles,
                    risk = new
                    {
                        a.id, title = EngagementText.Pick(a.title, lang), a.speciality_id, a.country_id,
                        sections = a.sections.Select(sec =>
                        {
                            var secRisk = RiskPercent(sec.questions, lead);
                            var chosen = sec.questions.SelectMany(q => RiskChosen(q, lead)).ToList();
                            return new
                            {
                                sec.id, title = EngagementText.Pick(sec.title, lang), safe_avg = MathF.Round(100 - secRisk, 1), risk_avg = secRisk,
                                isDone = sec.questions.All(q => !q.required || RiskChosen(q, lead).Count > 0),
                                advices = a.advices.Where(x => chosen.Any(c => c.advice_ids.Contains(x.id))).Select(x => RiskAdviceModel(x, lang, r.Own)),
                                questions = sec.questions.Select(q => new
                                {
                                    q.id, text = EngagementText.Pick(q.text, lang), q.type, q.required,
                                    answers = RiskChosen(q, lead).Select(x => new
                                    {
                                        x.id, text = EngagementText.Pick(x.text, lang), x.score,
                                        advices = a.advices.Where(v => x.advice_ids.Contains(v.id)).Select(v => RiskAdviceModel(v, lang, r.Own)),
                                    }),
                                }),
                            };
                        }),
                    },
                    lead = new { lead.id, lead.name, lead.phone, lead.email },
                    recommended_message = EngagementText.Pick(band?.message, lang),
                    rangeRecommendations = band == null ? null : new[]
                    {
                        new
                        {
                            Articles = articles,
                            recipes = band.recipes.Select(x => new
                            {
                                x.id, title = EngagementText.Pick(x.title, lang), x.createdAt,
                                attachment = new[] { new { images = new[] { r.Own + x.image }, video = Array.Empty<string>() } },
                                description = EngagementText.Pick(x.description, lang), x.duration, x.ageRange, x.repeates,
                                references = Array.Empty<string>(), views = "0", categories = Array.Empty<object>(), tags = Array.Empty<object>(),
                                likes = 0, userLike = false, favorite = false,
                            }),
                        },
                    },
                });
            },
        };
    }
}
