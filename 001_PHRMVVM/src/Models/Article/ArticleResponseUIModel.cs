/*
 * Holds one page of an article list response: the articles in `data`, plus navigation URLs in
 * `links` and paging details in `meta`. `data` is an ObservableCollection, so views bound to it
 * see items being added or removed. In `MetaUI` every paging number except `last_page` is
 * nullable, so a missing value stays null rather than becoming 0.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PHR_MVVM.Models.Article
{
    public class ArticleResponseUIModel
    {
        public ObservableCollection<ArticlesUI> data { get; set; }
        public LinksUI links { get; set; }
        public MetaUI meta { get; set; }
    }

    public class MetaUI
    {
        public int? current_page { get; set; }
        public int? from { get; set; }
        public int last_page { get; set; }
        public List<MetaLinksUI> links { get; set; }
        public string path { get; set; }
        public int? per_page { get; set; }
        public int? to { get; set; }
        public int? total { get; set; }
    }

    public class MetaLinksUI
    {
        public string url { get; set; }
        public string label { get; set; }
        public bool active { get; set; }
    }

    public class LinksUI
    {
        public string first { get; set; }
        public string last { get; set; }
        public string prev { get; set; }
        public string next { get; set; }
    }
}
