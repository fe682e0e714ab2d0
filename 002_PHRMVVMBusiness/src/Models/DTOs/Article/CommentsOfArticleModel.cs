/*
 * Shapes for the article comments response: status and message inherited from StatusModel, a
 * pagination block and the page of comments. StatusModel is also the base of CommentAddedModel and
 * is the result type of the like and favourite calls.
 */
using System;
using System.Collections.ObjectModel;

namespace PHR_MVVM.Business.Models.DTOs.Article
{
    public class CommentsOfArticleModel : StatusModel
    {
        public Pagination pagination { get; set; }
        public ObservableCollection<DetailsOfComment> data { get; set; }
    }

    public class DetailsOfComment
    {
        public int id { get; set; }
        public string name { get; set; }
        public string avatar { get; set; }
        public string content { get; set; }
        /// <summary>
        /// These DateTime values are not nullable, so a JSON null here makes Json.NET throw.
        /// </summary>
        public DateTime published_at { get; set; }
        public DateTime updated_at { get; set; }
    }

    public class Pagination
    {
        public int total { get; set; }
        public int count { get; set; }
        public int per_page { get; set; }
        public int current_page { get; set; }
        public int total_pages { get; set; }
        /// <summary>
        /// next_page_url is typed object, so a URL string or null both bind.
        /// </summary>
        public object next_page_url { get; set; }
    }

    public class StatusModel
    {
        public string status { get; set; }
        public string message { get; set; }
    }
}
