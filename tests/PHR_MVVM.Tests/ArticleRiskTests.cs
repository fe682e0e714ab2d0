/*
 * Tests for articles and the health risk assessment, run in Arabic with Saudi Arabia chosen, so
 * most taps use Arabic labels. Start resets two singleton update flags, can log the demo account
 * in through the business layer, boots the app and taps through the first-run choices. Helpers
 * then open an article, open the heart assessment and answer its four questions in order. Tests
 * check the screen text, view-model state read from the top page's BindingContext, and the stub
 * store's lists. The tests that add articles or links to the shared store remove them in finally
 * blocks.
 */
using System;
using System.Linq;
using CustomActions.Common.Config;
using CustomActions.Common.Translation.Resx;
using Phone;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Singletons;
using PHR_MVVM.Theme;
using PHR_MVVM.ViewModels.Articles;
using PHR_MVVM.Views.Articles;
using PHR_MVVM.Views.RiskAssessment;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace PHR_MVVM.Tests
{
    /// <summary>Articles and the health risk assessment, in Arabic on a KSA phone (articles are Arabic only).</summary>
    public class ArticleRiskTests : PhoneTest
    {
        /// <summary>
        /// Id the demo login is expected to carry; asserts compare likes, favourites, comments and
        /// links against it.
        /// </summary>
        const string Demo = "00000000-0000-0000-0000-000000000001";

        /// <summary>
        /// Shares the collection's Backend fixture; the base constructor gives each test a fresh
        /// data folder.
        /// </summary>
        public ArticleRiskTests(Backend backend) : base(backend) { }

        /// <summary>A fresh app process (its caches empty), signed in or a guest, past the first-run choice.</summary>
        static Handset Start(bool login)
        {
            // The singletons live on across tests in the same process, so their update flags are
            // set to make the new app instance load articles and related users again, not reuse
            // the previous test's data.
            SingletonDashboardInfo.CurrentInstance.SetArticlesNeedUpdateValue(true);
            SingletonUserInfo.CurrentInstance.SetRelatedUsersNeedUpdateValue(true);
            // Login goes through the business layer before Boot, so a signed-in test starts
            // already authenticated; without it the app runs as a guest.
            if (login)
            {
                LogIn();
            }
            var phone = Handset.Boot(() => new App(new PhoneInitializer()));
            // The step list taps English and then العربية, and from there on every label is
            // Arabic, which is why the country and next buttons are named in Arabic.
            foreach (var step in new[] { "tap Skip", "tap English", "tap العربية", "tap الدولة", "tap السعودية", "tap التالي" })
                phone.Do(step);
            return phone;
        }

        /// <summary>
        /// Signs in through the app's own login page by typing into the fields labelled by the
        /// resource strings, and returns the screen after the login tap, unlike the base LogIn that
        /// runs before the app starts.
        /// </summary>
        static string LogIn(Handset phone)
        {
            phone.Do($"type \"{Resource.EmailOrMobile}\" demo@example.com");
            phone.Do($"type {Resource.Password} Demo@1234");
            return phone.Do("tap " + Resource.Login);
        }

        /// <summary>
        /// Goes from the home tab to the article list and taps the title, returning the details
        /// screen.
        /// </summary>
        static string OpenArticle(Handset phone, string title)
        {
            phone.Do("tap مقالات صحية");
            return phone.Do("tap " + title);
        }

        /// <summary>The heart assessment's four questions, answered with the texts given (none for the optional third).</summary>
        static string AnswerHeart(Handset phone, string smoke, string exercise, string[] history, string family)
        {
            // Each question must be answered before Next moves on; the third may take several
            // ticks or none, and the last step taps Send and returns what appears after.
            phone.Do("tap " + smoke);
            phone.Do("tap التالي");
            phone.Do("tap " + exercise);
            phone.Do("tap التالي");
            foreach (var h in history)
                phone.Do("tap " + h);
            phone.Do("tap التالي");
            phone.Do("tap " + family);
            return phone.Do("tap إرسال");
        }

        static void OpenHeartAssessment(Handset phone)
        {
            // Path from the home tab to the heart-risk questions: the assessment section, then the
            // speciality, then the assessment itself.
            phone.Do("tap تقييم المخاطر");
            phone.Do("tap أمراض القلب");
            phone.Do("tap خطر الإصابة بأمراض القلب");
        }

        [Fact]
        public void A_user_reads_an_article_likes_favourites_shares_and_comments_on_it()
        {
            var phone = Start(true);
            // Article 3 is taken from the store so its title, slug and counters can be checked
            // against what the app sends.
            var article = Backend.Store.Articles.Single(a => a.id == 3);
            var screen = OpenArticle(phone, article.title);
            Assert.IsType<ArticleDetailsPage>(phone.TopPage);
            Assert.Contains("والدي عنده هذه الأعراض", screen);
            Assert.Contains("مقالات ذات صلة", screen);
            Assert.Contains("ريم الشهري", screen);

            // The details object is read from the page's view model so the like can be checked
            // both in the store and in the page's own counter and flag.
            var details = ((ArticleDetailsPageViewModel)phone.TopPage.BindingContext).ArticleDetails;
            var likes = details.likes;
            phone.Do("tap LikeArticle");
            Assert.Contains(Demo, article.liked_by);
            // With likes at 7 before the tap, the page must show 8 and user_like true at the same
            // time.
            Assert.Equal((likes + 1, true), (details.likes, details.user_like));
            phone.Do("tap FavoriteArticle");
            Assert.True(article.favorite_of.ContainsKey(Demo));
            Assert.True(details.user_favorite);
            phone.Do("tap ShareArticle");
            // The shared link is the share base URL followed by the article's slug.
            Assert.Equal("shared " + URI.BaseURLShare + article.slug, PhoneActions.Entries.Last());

            phone.Do("type اترك تعليقًا أعراض مهمة شكراً");
            screen = phone.Do("tap SendBtn");
            // The comment must reach the store with the article id, the demo user id and the exact
            // text, and then show on the page under the user's name.
            Assert.Contains(Backend.Store.ArticleComments, c => c.article_id == 3 && c.user_id == Demo && c.content == "أعراض مهمة شكراً");
            Assert.Contains("أعراض مهمة شكراً", screen);
            Assert.Contains("Demo User", screen);
        }

        [Fact]
        public void A_comment_with_an_ampersand_or_a_plus_is_stored_whole()
        {
            var phone = Start(true);
            OpenArticle(phone, Backend.Store.Articles.Single(a => a.id == 3).title);

            // Text with & and + checks that the comment reaches the server unaltered, since these
            // characters carry meaning in form and query encoding.
            phone.Do("type اترك تعليقًا ملح & سكر + ماء");
            phone.Do("tap SendBtn");

            Assert.Contains(Backend.Store.ArticleComments, c => c.article_id == 3 && c.content == "ملح & سكر + ماء");
        }

        [Fact]
        public void The_send_button_needs_text_and_more_comments_load_on_demand()
        {
            var phone = Start(true);
            var screen = OpenArticle(phone, "كيف تحافظ على ضغط دم طبيعي");
            // The page opens with only part of the comments loaded, so this one is absent until
            // more are requested.
            Assert.DoesNotContain("مقال مفيد جداً", screen);
            var send = phone.TopPage.FindByName<Button>("SendBtn");
            Assert.False(send.IsEnabled);
            // Two letters leave the send button disabled and three enable it.
            phone.Do("type اترك تعليقًا جي");
            Assert.False(send.IsEnabled);
            phone.Do("type اترك تعليقًا جيد");
            Assert.True(send.IsEnabled);

            screen = phone.Do("tap تحميل المزيد من التعليقات");
            Assert.Contains("مقال مفيد جداً", screen);
            // Once every comment is loaded, the load-more link disappears.
            Assert.DoesNotContain("تحميل المزيد من التعليقات", screen);
        }

        [Fact]
        public void The_list_is_searched_and_loads_the_next_page_at_its_end()
        {
            // Eight extra articles with ids 100 to 107, each with its own title, slug and
            // published date, so the list has enough items for a second page.
            var added = Enumerable.Range(100, 8).Select(i => new Server.ArticleItem { id = i, title = "مقال " + i, slug = "a" + i, published_date = new DateTime(2024, 1, 1).AddDays(i) }).ToList();
            Backend.Store.Articles.AddRange(added);
            try
            {
                var phone = Start(false);
                phone.Do("tap مقالات صحية");
                var list = phone.TopPage.FindByName<CollectionView>("ArticlesCollection");
                var vm = (ArticlesListPageViewModel)phone.TopPage.BindingContext;
                // The first load holds 10 articles; reaching the list's threshold is posted on the
                // phone's loop, and once it is idle the list holds 15.
                Assert.Equal(10, vm.ArticlesList.Count);
                phone.Loop.Post(() => list.RemainingItemsThresholdReachedCommand.Execute(null));
                phone.RunUntilIdle();
                Assert.Equal(15, vm.ArticlesList.Count);

                // A search term replaces the list with the 2 matching articles.
                var screen = phone.Do("type بحث سكري");
                Assert.Equal(2, vm.ArticlesList.Count);
                Assert.Contains("علامات مبكرة لمرض السكري", screen);
            }
            finally { Backend.Store.Articles.RemoveAll(added.Contains); }
        }

        [Fact]
        public void A_guest_cannot_like_or_favourite_and_is_sent_to_log_in_to_comment()
        {
            var phone = Start(false);
            var screen = OpenArticle(phone, "جدول تطعيمات الأطفال");
            // For a guest the like control is disabled, and the phone refuses the tap with an "is
            // disabled" message.
            Assert.Contains("is disabled", Assert.Throws<PhoneException>(() => phone.Do("tap LikeArticle")).Message);
            Assert.False(phone.TopPage.FindByName<View>("FavoriteArticle").IsVisible);

            // Tapping the comment box as a guest opens the login page; after logging in there the
            // app returns to the same article, now with the favourite control shown.
            phone.Do("tap اترك تعليقًا");
            Assert.IsType<PHR_MVVM.Views.Authentication.Login>(phone.TopPage);
            var back = LogIn(phone);
            Assert.IsType<ArticleDetailsPage>(phone.TopPage);
            Assert.Contains("جدول تطعيمات الأطفال", back);
            Assert.True(phone.TopPage.FindByName<View>("FavoriteArticle").IsVisible);
        }

        [Fact]
        public void A_user_takes_a_risk_assessment_and_sees_its_result()
        {
            var phone = Start(true);
            OpenHeartAssessment(phone);
            Assert.IsType<RiskAssessmentQuestionsPage>(phone.TopPage);
            // Next stays disabled until the first question has an answer.
            Assert.Contains("(التالي) disabled", phone.Do("show"));
            phone.Do("tap نعم");
            Assert.Contains("كم مرة تمارس الرياضة؟", phone.Do("tap التالي"));
            // Previous goes back to the first question; the next tap then moves forward again to
            // the exercise question.
            Assert.Contains("هل تدخن؟", phone.Do("tap السابق"));
            phone.Do("tap التالي");
            phone.Do("tap نادراً");
            phone.Do("tap التالي");
            phone.Do("tap سكري");
            phone.Do("tap التالي");
            phone.Do("tap نعم");
            var screen = phone.Do("tap إرسال");
            // After Send a signed-in user goes to the for-whom page, which lists the demo account
            // by name.
            Assert.IsType<ToWhomPage>(phone.TopPage);
            Assert.Contains("Demo User", screen);

            screen = phone.Do("tap عرض النتيجة");
            Assert.IsType<ResultOfAssessmentPage>(phone.TopPage);
            Assert.Contains("خطر إصابتك بأمراض القلب مرتفع", screen);
            Assert.Contains("أقلع عن التدخين", screen);
            Assert.Contains("فيصل القحطاني", screen);
            Assert.Contains("الرياضة وصحة القلب", screen);
            var lead = Backend.Store.RiskLeads.Last();
            Assert.Equal("Demo User", lead.name);
            // The lead holds every picked answer: one each for smoking, exercise and family
            // history plus one disease, 4 in all.
            Assert.Equal(4, lead.answers.Values.Sum(ids => ids.Count));

            // A second tap on the result button brings up a further section with the lifestyle
            // heading and its level.
            screen = phone.Do("tap عرض النتيجة");
            Assert.Contains("نمط الحياة", screen);
            Assert.Contains("متوسط", screen);
        }

        [Fact]
        public void Different_answers_give_different_results_and_the_assessment_can_be_retaken()
        {
            var started = DateTime.Now;
            var phone = Start(true);
            OpenHeartAssessment(phone);
            AnswerHeart(phone, "نعم", "نادراً", new[] { "ضغط دم مرتفع", "سكري", "كوليسترول مرتفع" }, "نعم");
            // Splitting by line lets Contains match whole lines; all high-risk answers give a 0%
            // line with the risk label.
            var high = phone.Do("tap عرض النتيجة").Split(Environment.NewLine);
            Assert.Contains("0%", high);
            Assert.Contains(Resource.Risk, high);

            // The result page still offers the speciality, so the assessment can be taken again
            // without leaving it.
            phone.Do("tap أمراض القلب");
            phone.Do("tap خطر الإصابة بأمراض القلب");
            Assert.IsType<RiskAssessmentQuestionsPage>(phone.TopPage);
            AnswerHeart(phone, "لا", "معظم الأيام", new string[0], "لا");
            var low = phone.Do("tap عرض النتيجة").Split(Environment.NewLine);
            Assert.Contains("100%", low);
            Assert.Contains(Resource.Normal, low);
            // Counting only leads created after the test started keeps leads from earlier tests
            // out of the count of 2.
            Assert.Equal(2, Backend.Store.RiskLeads.Count(l => l.created > started));
        }

        [Fact]
        public void The_to_whom_form_needs_valid_names_and_mobile_for_someone_else()
        {
            var phone = Start(true);
            OpenHeartAssessment(phone);
            const string disabled = "(عرض النتيجة) disabled";
            // For the signed-in user the result button is enabled right after Send.
            Assert.DoesNotContain(disabled, AnswerHeart(phone, "لا", "معظم الأيام", new string[0], "لا"));

            // Tapping PagesRoot switches the form to someone else, which needs a mobile number, so
            // the result button becomes disabled.
            var screen = phone.Do("tap PagesRoot");
            Assert.Contains("رقم الموبايل مطلوب", screen);
            Assert.Contains(disabled, screen);
            Assert.Contains("رقم غير صحيح", phone.Do("type الاسم الأول Ali1"));
            phone.Do("type الاسم الأول علي");
            phone.Do("type الاسم الأخير حسن");
            // A four-digit number keeps the button disabled; the full eleven digits enable it.
            Assert.Contains(disabled, phone.Do("type 01xxxxxxxxx 0100"));
            Assert.DoesNotContain(disabled, phone.Do("type 01xxxxxxxxx 01001234567"));

            phone.Do("tap عرض النتيجة");
            Assert.IsType<ResultOfAssessmentPage>(phone.TopPage);
            // The lead stores both names joined and the mobile in international form: 01001234567
            // loses its leading zero and gains +20, giving +201001234567.
            Assert.Equal(("علي حسن", "+201001234567"), (Backend.Store.RiskLeads.Last().name, Backend.Store.RiskLeads.Last().phone));
        }

        [Fact]
        public void The_assessment_is_taken_for_a_linked_account()
        {
            // A linked account with a mobile and CountryCodeID 1, linked to the demo user with
            // RelationId 1, which the picker shows as ابن.
            var son = new Server.Account { ID = Guid.NewGuid().ToString(), FirstName = "Omar", SecondName = "Demo", MobileNumber = "01112223334", CountryCodeID = 1, IsVerified = true, IsActive = true };
            Backend.Store.Users.Add(son);
            Backend.Store.PfLinks.Add(new Server.PfLink { Id = Backend.Store.PfLinks.Count + 1, UserId = Demo, RelatedUserId = son.ID, RelationId = 1 });
            try
            {
                var phone = Start(true);
                OpenHeartAssessment(phone);
                AnswerHeart(phone, "لا", "معظم الأيام", new string[0], "لا");
                Assert.Contains("OD | ابن | Omar Demo", phone.Do("tap Demo User"));
                phone.Do("tap Omar Demo");
                phone.Do("tap عرض النتيجة");
                // The lead takes the linked account's name and mobile, so 01112223334 becomes
                // +201112223334.
                Assert.Equal(("Omar Demo", "+201112223334"), (Backend.Store.RiskLeads.Last().name, Backend.Store.RiskLeads.Last().phone));
            }
            finally { Backend.Store.PfLinks.RemoveAll(l => l.RelatedUserId == son.ID); }
        }

        [Fact]
        public void Cancelling_the_questions_asks_first()
        {
            var phone = Start(true);
            OpenHeartAssessment(phone);
            // Closing the questions asks for confirmation; متابعة stays on the questions and إلغاء
            // التقييم returns to the speciality list.
            Assert.Contains("هل أنت متأكد أنك تريد إلغاء التقييم؟", phone.Do("tap " + FACodes.Times));
            phone.Do("tap متابعة");
            Assert.IsType<RiskAssessmentQuestionsPage>(phone.TopPage);
            phone.Do("tap " + FACodes.Times);
            phone.Do("tap إلغاء التقييم");
            Assert.IsType<RiskAssessmentSpecialityPage>(phone.TopPage);
        }

        [Fact]
        public void A_guest_is_sent_to_log_in_before_choosing_for_whom()
        {
            var phone = Start(false);
            OpenHeartAssessment(phone);
            // A guest who sends the answers is taken to login first, and logging in leads on to
            // the for-whom page.
            AnswerHeart(phone, "لا", "معظم الأيام", new string[0], "لا");
            Assert.IsType<PHR_MVVM.Views.Authentication.Login>(phone.TopPage);
            Assert.Contains("Demo User", LogIn(phone));
            Assert.IsType<ToWhomPage>(phone.TopPage);
        }
    }
}
