/*
 * Sends the article feed calls to the server: listing, liking, favouriting, details, the
 * favourites list, comments and adding a comment. It also loads mobile settings and a country's
 * WhatsApp contact. The article calls format every argument into a URI template with string.Format
 * and parse the raw text returned by the plain network calls with Json.NET. Most of them pass the
 * language as the literal "ar", but the like and favourite calls use
 * ApplicationProperties.Language. GetMobileLocalSettings writes into the shared
 * ApplicationProperties, so any code reading those values sees the old ones until that call has
 * finished.
 */
using AutoMapper;
using CustomActions.Common.Cache;
using CustomActions.Common.Config;
using Infrastructure.Interfaces;
using Infrastructure.Requests;
using Infrastructure.Responses;
using Newtonsoft.Json;
using PHR_MVVM.Business.Models;
using PHR_MVVM.Business.Models.DTOs.Article;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PHR_MVVM.Business.Interfaces
{
    public class ArticlesContext : BusinessContext
    {
        public ArticlesContext(INetworkProvider networkProvider, IMapper mapper) : base(networkProvider, mapper)
        {
        }

        public async Task<ArticleResponseModel> GetArticles(int page, int perPage, string search, string userId)
        {
            // The placeholders are filled in this order: app type, language "ar", page, perPage,
            // search, userId; none of these values is escaped here.
            var request = new HttpGetRequest(string.Format(URI.GetArticles, AppConfiguration.ArticlesApptype, "ar", page, perPage, search, userId));
            // Of these calls, only the article list adds this header, with
            // AppConfiguration.Channel as its name and ValueOfSource as its value.
            request.Headers.Add(new KeyValuePair<string, string>(AppConfiguration.Channel, AppConfiguration.ValueOfSource));
            var result = await NetworkProvider.PlainGet<ArticleResponseModel>(request);
            var resultModel = JsonConvert.DeserializeObject<ArticleResponseModel>(result);
            return resultModel;
        }

        public async Task<StatusModel> LikeOrUnlikeArticle(int id, string userId, int like)
        {
            // The like flag is sent as an int in the URL, for example 1 or 0, together with the
            // current app language and the source value.
            var request = new HttpPostRequest(string.Format(URI.LikeOrUnlikeArticle, id, ApplicationProperties.Language, userId, like, AppConfiguration.ValueOfSource));
            var result = await NetworkProvider.PLainPost(request);
            var resultModel = JsonConvert.DeserializeObject<StatusModel>(result);
            return resultModel;
        }

        public async Task<StatusModel> AddArticleToFavoriteOrNot(int id, string userId, int favorite)
        {
            // This follows the same URL pattern as the like call, with the favourite flag in the
            // fourth slot.
            var request = new HttpPostRequest(string.Format(URI.AddArticleToFavoriteOrNot, id, ApplicationProperties.Language, userId, favorite, AppConfiguration.ValueOfSource));
            var result = await NetworkProvider.PLainPost(request);
            var resultModel = JsonConvert.DeserializeObject<StatusModel>(result);
            return resultModel;
        }

        public async Task<DetailsOfArticle> GetDetailsOfArticle(string id, string userId)
        {
            var request = new HttpGetRequest(string.Format(URI.DetailsOfArticle, id, "ar", userId));
            // The JSON is parsed into the BaseResponse_ wrapper, and only its Data member is
            // returned, so status fields from the server are dropped.
            var result = await NetworkProvider.PlainGet<BaseResponse_<DetailsOfArticle>>(request);
            var resultModel = JsonConvert.DeserializeObject<BaseResponse_<DetailsOfArticle>>(result);
            return resultModel.Data;
        }

        public async Task<List<FavoriteArticles>> GetFavoriteArticles(int page, string userId)
        {
            // The favourites list is fetched with a POST whose parameters are all in the URL and
            // which has no body.
            var request = new HttpPostRequest(string.Format(URI.FavoriteArticles, "ar", page, userId));
            var result = await NetworkProvider.PLainPost(request);
            var resultModel = JsonConvert.DeserializeObject<BaseResponse_<List<FavoriteArticles>>>(result);
            return resultModel.Data;
        }

        public async Task<CommentsOfArticleModel> GetCommentsOfArticle(int articleId, int page)
        {
            var request = new HttpGetRequest(string.Format(URI.GetCommentsOfArticle, articleId, "ar", page));
            var result = await NetworkProvider.PlainGet<CommentsOfArticleModel>(request);
            var resultModel = JsonConvert.DeserializeObject<CommentsOfArticleModel>(result);
            return resultModel;
        }

        public async Task<CommentAddedModel> AddCommentToArticle(int articleId, string userId, string content)
        {
            // The comment content is escaped before it is placed into the URL template,
            // so special characters reach the server as typed.
            var request = new HttpPostRequest(string.Format(URI.AddCommentsToArticle, articleId, "ar", userId, System.Uri.EscapeDataString(content ?? string.Empty),AppConfiguration.ValueOfSource));
            var result = await NetworkProvider.PLainPost(request);
            var resultModel = JsonConvert.DeserializeObject<CommentAddedModel>(result);
            return resultModel;
        }

        /// <summary>
        /// Loads the app settings from the server into the application cache; if the call returns
        /// nothing, the earlier values are kept.
        /// </summary>
        public async Task GetMobileLocalSettings()
        {
            var settings = await NetworkProvider.Get<MobileLocalSettingsModel>(new HttpGetRequest(URI.GetMobileLocalSettings));
            if (settings != null)
            {
                // Each setting is copied by hand, so a new field in MobileLocalSettingsModel has
                // no effect until it is also assigned here.
                ApplicationProperties.LiveAndroidVersion = settings.LiveAndroidVersion;
                ApplicationProperties.LiveIOSVersion = settings.LiveIOSVersion;
                ApplicationProperties.MinimumAndroidSupportedVersion = settings.MinimumAndroidSupportedVersion;
                ApplicationProperties.MinimumIOSSupportedVersion = settings.MinimumIOSSupportedVersion;
                ApplicationProperties.MaximumNumberOfUploadedImages = settings.MaximumNumberOfUploadedImages;
                ApplicationProperties.MaximumNumberOfUploadedDocs = settings.MaximumNumberOfUploadedDocs;
                ApplicationProperties.MaximumAcceptableSizePerAllUploadedImages = settings.MaximumAcceptableSizePerAllUploadedImages;
                ApplicationProperties.MaximumAcceptableSizePerAllUploadedDocs = settings.MaximumAcceptableSizePerAllUploadedDocs;
                ApplicationProperties.UploadMedicalFilesEn = settings.UploadMedicalFilesEn;
                ApplicationProperties.UploadMedicalFilesAr = settings.UploadMedicalFilesAr;
                ApplicationProperties.BranetorEmailDomain = settings.BranetorEmailDomain;
            }
        }

        /// <summary>
        /// The contact number of the country and whether WhatsApp is enabled for it.
        /// </summary>
        public async Task<WhatsupNumberModel> GetWhatsappNumber(int countryId)
        {
            // This uses the typed Get, so no separate Json.NET step is needed; countryId goes into
            // an anonymous parameter object.
            return await NetworkProvider.Get<WhatsupNumberModel>(new HttpGetRequest(URI.GetWhatsappNumber, new { countryId }));
        }
    }
}
