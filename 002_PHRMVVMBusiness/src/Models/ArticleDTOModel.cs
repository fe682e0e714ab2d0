/*
 * Carries one article's display data: title, reading-time text, plain-text body, category,
 * creation date, link and a cover image entry pairing an image type with a path.
 */
using PHR_MVVM.Business.Models.DTOs;
using System;

namespace PHR_MVVM.Business.Models
{
    public class ArticleDTOModel : BaseDTOModel
    {
        public int ID { get; set; }
        public string Title { get; set; }
        public string ReadDuration { get; set; }
        public string BodyAsText { get; set; }
        public string Category { get; set; }
        public DateTime CreationDate { get; set; }
      
        public DefaultImagesModel CoverImagePath { get; set; }
        public string URL { get; set; }
    }
}
