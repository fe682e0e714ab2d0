/*
 * Models a page of comments on an article and the display fields of each comment. The page wrapper
 * carries status, message and pagination beside an observable list of comments. Each comment
 * builds its avatar URL, a relative or dated timestamp and a 200-character preview of its text.
 */
using CustomActions.Common.Config;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Helpers;
using PHR_MVVM.Models;
using System;
using System.Collections.ObjectModel;

namespace PHR_MVVM.Models.Article
{
    public class CommentsOfArticleUIModel : BaseModel
    {
        public string status { get; set; }
        public string message { get; set; }
        public Pagination pagination { get; set; }

        ObservableCollection<DetailsOfCommentUI> _data;
        public ObservableCollection<DetailsOfCommentUI> data { get { return _data; } set { SetProperty(ref _data, value); } }

    }
    public class DetailsOfCommentUI : BaseModel
    {
        public int id { get; set; }
        public string name { get; set; }
        public string avatar { get; set; }
        public string UserImage
        {
            get
            {
               
                    // Joins the base URL, the attachment path and the profile picture path, then
                    // adds a slash and the avatar. With no avatar, the URL still ends in that
                    // slash.
                    return URI.BaseAttachmentURL + URI.attachmentPath + URI.profilePicturePath + "/" + avatar;

            }
        }
        public string content { get; set; }
        public DateTime published_at { get; set; }
        public string PublishedAt
        {
            get
            {
                // Anything published less than a minute before local DateTime.Now shows
                // Resource.Now. A future time gives negative seconds and takes the same branch.
                if ((DateTime.Now - published_at).TotalSeconds < 60)
                    return Resource.Now;

                return GeneralHelpers.ArticleArabicDigits(published_at.Day.ToString()) + " " + GeneralHelpers.ConvertMonthToArabicForArticle(published_at.Month.ToString()) + " " +GeneralHelpers.ArticleArabicDigits(published_at.Year.ToString());
            }
        }
        bool viewFullContent;
        public bool ViewFullContent
        {
            get
            {
                return viewFullContent;
            }
            set
            {
                SetProperty(ref viewFullContent, value);
            }
        }
        bool isViewMore;
        public bool IsViewMore
        {
            get
            {
                // Depends only on the length of content, not on the value the setter stores.
                // content must not be null here.
                if (content.Length > 200)
                    return true;
                else
                    return false;
            }
            set
            {
                isViewMore = value;
            }
        }
        public string Content
        {
            get
            {
                // For example, 250 characters of content give their first 200 characters here, and
                // IsViewMore is true.
                if (content.Length > 200)
                {
                    return content.Substring(0, 200);
                }
                return content;
            }
            // The assigned value is discarded, so setting Content only raises a change for it and
            // the view re-reads the truncated text.
            set
            {
                OnPropertyChanged("Content");
            }
        }

        public DateTime updated_at { get; set; }

    }
}
