/*
 * Item shape for the favourite articles list, read from a BaseResponse_ wrapper. Its category has
 * a title instead of a name and slug, so it has its own small class; tags reuse Tag.
 */
using System;
using System.Collections.Generic;

namespace PHR_MVVM.Business.Models.DTOs.Article
{
    public class CategoryOfFavoriteArticles
    {
        public int id { get; set; }
        public string title { get; set; }
    }

    public class FavoriteArticles
    {
        public int id { get; set; }
        public string title { get; set; }
        public string slug { get; set; }
        public DateTime published_date { get; set; }
        public int likes { get; set; }
        public int shares { get; set; }
        public string image { get; set; }
        public int comments { get; set; }
        public bool user_like { get; set; }
        public bool user_favorite { get; set; }
        public int duration { get; set; }
        public List<Tag> tags { get; set; }
        public CategoryOfFavoriteArticles category { get; set; }
    }

   
}
