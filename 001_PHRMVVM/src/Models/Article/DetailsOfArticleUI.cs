/*
 * Describes one full article for its detail screen, plus the category, tag and SEO types it nests.
 * Like the list model, it derives localized date, duration, like and comment strings. Here,
 * though, both likes and comments have setters that refresh their count strings, so each stored
 * count text follows its number. Related articles reuse the list model ArticlesUI.
 */
using System;
using System.Collections.Generic;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Helpers;


namespace PHR_MVVM.Models.Article
{
    /// <summary>
    /// A category with the number of articles it holds and its main tags.
    /// </summary>
    public class CategoryOfArticleUI
    {
        public int id { get; set; }
        public string name { get; set; }
        public string slug { get; set; }
        public int articles_count { get; set; }
        public List<MainTagOfArticleUI> main_tags { get; set; }
    }

    public class DetailsOfArticleUI : BaseModel
    {
        public int id { get; set; }
        public string title { get; set; }
        public string slug { get; set; }
        public DateTime? published_date { get; set; }
        /// <summary>
        /// Uses the same day, month and year format as the list model and gives empty text when the
        /// date is missing.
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
        public int speciality_id { get; set; }
        public string image { get; set; }
        public string image_alt { get; set; }
        public string image_title { get; set; }
        public string short_description { get; set; }
        public int duration { get; set; }
        public string Duration
        {
            get
            {
                // Digits here go through ArticleArabicDigits rather than the handler the list
                // model uses.
                return string.Format(GeneralHelpers.ArticleArabicDigits(duration.ToString()) + " " + Resource.MReading);
            }
        }
        int _likes;
        string _LikesCount;
        public int likes {
            get
            {
                return _likes;
            }
            set
            {
                // Stores the new count first, then rewrites LikesCount from it.
                SetProperty(ref _likes, value);
                LikesCount = GeneralHelpers.ArticleArabicDigits(value.ToString());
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
        public int shares { get; set; }
        int _comments;
        public int comments
        {
            get
            {
                return _comments;
            }
            set
            {
                // Must run first, because the next line reads comments back through the getter; in
                // the other order, CommentsCount would be built from the old value. For example,
                // setting 3 after 2 gives the localized "3".
                SetProperty(ref _comments, value);
                CommentsCount = GeneralHelpers.ArticleArabicDigits(comments.ToString());
            }
        }
        string Comments_Count;
        public string CommentsCount
        {
            get
            {
                return Comments_Count;
            }
            set
            {
                SetProperty(ref Comments_Count, value);
            }
        }
        public SeoUI seo { get; set; }
        #region Article  Properties UI Configuration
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
        /// <summary>
        /// Reads the stored comments count, where zero or a negative number means no comments.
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
        #endregion
        public CategoryOfArticleUI category { get; set; }
        public MainTagUI main_tag { get; set; }
        public List<TagUI> tags { get; set; }
        /// <summary>
        /// Articles shown as related, each using the list model and its own derived strings.
        /// </summary>
        public List<ArticlesUI> related_articles { get; set; }
        public string body { get; set; }
    }

    /// <summary>
    /// A main tag with its article count, as listed under a category.
    /// </summary>
    public class MainTagOfArticleUI
       {
        public int id { get; set; }
        public string name { get; set; }
        public int articles_count { get; set; }
    }



    /// <summary>
    /// Title, keywords and description that make up the article's SEO metadata.
    /// </summary>
    public class SeoUI
    {
        public int id { get; set; }
        public string title { get; set; }
        public string keywords { get; set; }
        public string description { get; set; }
    }
}
