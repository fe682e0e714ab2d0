/*
 * Shapes for the paged article list response: data is the page of articles, links holds the first,
 * last, prev and next URLs, and meta holds the paging numbers. The properties carry no JSON
 * attributes, so their names must match the keys in the response for Json.NET to fill them.
 * Category, MainTag and Tag are also reused by the detail and favourite article models.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PHR_MVVM.Business.Models.DTOs.Article
{
    public class ArticleResponseModel
    {
        /// <summary>
        /// ObservableCollection raises change notifications when items are added or removed, so a
        /// list bound to it updates.
        /// </summary>
        public ObservableCollection<Articles> data { get; set; }
        public Links links { get; set; }
        public Meta meta { get; set; }
    }

    public class Meta
    {
        public int current_page { get; set; }
        /// <summary>
        /// from and to are nullable, so the response may send null here, for example for a page
        /// with no items.
        /// </summary>
        public int? from { get; set; }
        public int last_page { get; set; }
        public List<MetaLinks> links { get; set; }
        public string path { get; set; }
        public int per_page { get; set; }
        public int? to { get; set; }
        public int total { get; set; }
    }

    public class MetaLinks
    {
        public string url { get; set; }
        public string label { get; set; }
        public bool active { get; set; }
    }

    public class Links
    {
        public string first { get; set; }
        public string last { get; set; }
        public string prev { get; set; }
        public string next { get; set; }
    }

    public class Articles
    {
        public int id { get; set; }
        public string title { get; set; }
        public string slug { get; set; }
        /// <summary>
        /// author_id and published_date are nullable, so articles missing these values still
        /// deserialize.
        /// </summary>
        public int? author_id { get; set; }
        public DateTime? published_date { get; set; }
        public string image { get; set; }
        public string image_alt { get; set; }
        public string image_title { get; set; }
        public string short_description { get; set; }
        public int duration { get; set; }
        public bool is_new { get; set; }
        public int likes { get; set; }
        public int shares { get; set; }
        public int comments { get; set; }
        public bool user_like { get; set; }
        public bool user_favorite { get; set; }
        public Category category { get; set; }
        public MainTag main_tag { get; set; }
        public List<Tag> tags { get; set; }
    }

    public class Category
    {
        public int id { get; set; }
        public string name { get; set; }
        public string slug { get; set; }
    }

    public class MainTag
    {
        public int id { get; set; }
        public string name { get; set; }
    }

    public class Tag
    {
        public int id { get; set; }
        public string name { get; set; }
    }

}
