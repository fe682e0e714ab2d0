/*
 * Shapes for one article's detail response, which ArticlesContext reads from the Data member of a
 * BaseResponse_ wrapper. It reuses MainTag and Tag from the list model, and related_articles uses
 * the Articles type, so those items have the same shape as the feed items. It also adds a category
 * with article counts and its own main tags, SEO fields and the body text.
 */
using System;
using System.Collections.Generic;

namespace PHR_MVVM.Business.Models.DTOs.Article
{
    public class CategoryOfArticle
    {
        public int id { get; set; }
        public string name { get; set; }
        public string slug { get; set; }
        public int articles_count { get; set; }
        public List<MainTagOfArticle> main_tags { get; set; }
    }

    public class DetailsOfArticle: BaseDTOModel
    {
        public int id { get; set; }
        public string title { get; set; }
        public string slug { get; set; }
        /// <summary>
        /// Unlike the list item, published_date is not nullable here, so a null date in the JSON
        /// fails to deserialize.
        /// </summary>
        public DateTime published_date { get; set; }
        public int speciality_id { get; set; }
        public string image { get; set; }
        public string image_alt { get; set; }
        public string image_title { get; set; }
        public string short_description { get; set; }
        public int duration { get; set; }
        public int likes { get; set; }
        public int shares { get; set; }
        public int comments { get; set; }
        public bool user_like { get; set; }
        public bool user_favorite { get; set; }
        public Seo seo { get; set; }
        public CategoryOfArticle category { get; set; }
        public MainTag main_tag { get; set; }
        public List<Tag> tags { get; set; }
        public List<Articles> related_articles { get; set; }
        public string body { get; set; }
    }

    public class MainTagOfArticle
    {
        public int id { get; set; }
        public string name { get; set; }
        public int articles_count { get; set; }
    }

    public class Seo
    {
        public int id { get; set; }
        public string title { get; set; }
        public string keywords { get; set; }
        public string description { get; set; }
    }
}
