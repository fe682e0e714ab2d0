/*
 * Holds one article for lists and details: id, title, read duration, category, creation date,
 * cover image, link and plain-text body.
 */
using System;

namespace PHR_MVVM.Models
{
    public class ArticleUIModel
    {
        public int ID { get; set; }
        public string Title { get; set; }
        public string ReadDuration { get; set; }
        public string Category { get; set; }
        public DateTime CreationDate { get; set; }
        public DefaultImagesUIModel CoverImagePath { get; set; }
        public string URL { get; set; }
        public string BodyAsText { get; set; }
    }
}
