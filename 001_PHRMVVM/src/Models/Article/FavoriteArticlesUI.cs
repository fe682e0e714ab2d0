/*
 * Models an article in the user's favorites, with a smaller category made of only an id and a
 * title. Dates, durations and counts are formatted through ArticleArabicDigits. The likes setter
 * keeps LikesCount updated, while CommentsCount and HasComments are recalculated from comments
 * each time they are read.
 */
using CustomActions.Common.Config;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Helpers;
using System;
using System.Collections.Generic;

namespace PHR_MVVM.Models.Article
{
    /// <summary>
    /// Keeps only an id and a title, unlike the name and slug used by the other article models.
    /// </summary>
    public class CategoryOfFavoriteArticlesUI
    {
        public int id { get; set; }
        public  string title { get; set; }
    }

    public class FavoriteArticleUI : BaseModel
    {
        public int id { get; set; }
        public string title { get; set; }
        public string slug { get; set; }
        public DateTime? published_date { get; set; }
        /// <summary>
        /// Joins the day, month name and year with spaces, or gives empty text when no date is set.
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
        int _likes;
        public int likes
        {
            get
            {
                return _likes;
            }
            set
            {
                SetProperty(ref _likes, value);
                // Runs after SetProperty so LikesCount reflects the value just stored. For
                // example, likes = 7 yields the localized "7".
                LikesCount = GeneralHelpers.ArticleArabicDigits(value.ToString());
            }
        }
        string _LikesCount;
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
        public int shares { set; get; }
        public int comments { get; set; }
        /// <summary>
        /// Not stored; since comments has no setter logic, this string changes only when it is read
        /// again after comments is assigned.
        /// </summary>
        public string CommentsCount
        {
            get
            {
                return GeneralHelpers.ArticleArabicDigits(comments.ToString());
            }
        }

        #region Article  Properties UI Configuration
        /// <summary>
        /// Like and favorite state for the current user, kept through SetProperty like the other
        /// changeable fields.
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
        #endregion
        public int duration { get; set; }
        public string Duration {
            get {
                // Joins the localized minute count and the reading label with a space.
                return  string.Format(GeneralHelpers.ArticleArabicDigits(duration.ToString()) + " " + Resource.MReading);
            }
        }
        public string image { get; set; }
        public List<TagUI> tags { get; set; }
        public CategoryOfFavoriteArticlesUI category { get; set; }
    }
}
