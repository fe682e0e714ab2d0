/*
 * Holds one article as shown in a list and adds display strings computed from the raw fields.
 * Dates and numbers become localized text through GeneralHelpers. The likes setter keeps likes and
 * LikesCount in step, while the comment text and flag are derived each time they are read.
 */
using System;
using CustomActions.Common.Config;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Helpers;
using PHR_MVVM.Models;
using System.Collections.Generic;

namespace PHR_MVVM.Models.Article
{
    public class ArticlesUI :BaseModel
    {
        public int id { get; set; }
        public string title { get; set; }
        public string slug { get; set; }
        public int? author_id { get; set; }
        public DateTime? published_date { get; set; }
        /// <summary>
        /// Converts the day, month name and year through the helpers and joins them with spaces. An
        /// article with no published_date shows an empty string.
        /// </summary>
        public string PublishDate
        {
            get
            {
                if (published_date != null)
                    return GeneralHelpers.ArticleArabicDigits(published_date.Value.Day.ToString()) + " " + GeneralHelpers.ConvertMonthToArabicForArticle(published_date.Value.Month.ToString()) + " " + GeneralHelpers.ArticleArabicDigits(published_date.Value.Year.ToString());

                return string.Empty;
            }
        }
        public string image { get; set; }
        public string image_alt { get; set; }
        public string image_title { get; set; }
        public string short_description { get; set; }
        public int duration { get; set; }
        /// <summary>
        /// The localized minute count, a space, then Resource.MReading. For example, a duration of
        /// 5 gives the localized "5" followed by that label.
        /// </summary>
        public string Duration
        {
            get
            {
                return string.Format(GeneralHelpers.DigitsLocalizationHandler(duration.ToString()) + " " + Resource.MReading);
            }
        }
        /// <summary>
        /// A count of zero, or any negative count, gives false.
        /// </summary>
        public bool HasComments
        {
            get
            {
                if (comments > 0)
                    return true;
                else
                    return false;
            }
        }
        /// <summary>
        /// Recomputed on every read, because comments is a plain auto-property with no setter
        /// logic.
        /// </summary>
        public string CommentsCount
        {
            get
            {
                return GeneralHelpers.DigitsLocalizationHandler(comments.ToString());
            }
        }
        #region Article UI properties
        /// <summary>
        /// Backing fields for the current user's like and favorite state, which the public
        /// properties store through SetProperty.
        /// </summary>
        bool user_Like;
        bool user_Favorite;
        public bool user_like
        {
            get
            {
                return user_Like;
            }
            set
            {
                SetProperty(ref user_Like, value);
            }
        }
        public bool user_favorite
        {
            get
            {
                return user_Favorite;
            }
            set
            {
                SetProperty(ref user_Favorite, value);
            }
        }
        int _likes;
        string _LikesCount;
        /// <summary>
        /// Setting likes also rewrites LikesCount from the new value, so the count text follows
        /// each change. For example, likes = 12 sets LikesCount to the localized "12".
        /// </summary>
        public int likes { 
            get {
                return _likes;
            }
            set        
             {
                SetProperty(ref _likes, value);
                LikesCount = GeneralHelpers.DigitsLocalizationHandler(value.ToString());
            }
        }
        public string LikesCount
        {
            get
            {
                return _LikesCount;
            }
            set
            {
                SetProperty(ref _LikesCount, value);
            }
        }
        #endregion
        public bool is_new { get; set; }
        public int shares { get; set; }

        public int comments { get; set; }
        /// <summary>
        /// Nested category, main tag and tag list for the article. Each stays null when it is not
        /// assigned.
        /// </summary>
        public CategoryUI  category { get; set; }
        public MainTagUI main_tag { get; set; }
        public List<TagUI> tags { get; set; }

        

    }
    public class CategoryUI
    {
        public int id { get; set; }
        public string name { get; set; }
        public string slug { get; set; }
    }

    public class MainTagUI
    {
        public int id { get; set; }
        public string name { get; set; }
    }

    public class TagUI
    {
        public int id { get; set; }
        public string name { get; set; }
    }

}
