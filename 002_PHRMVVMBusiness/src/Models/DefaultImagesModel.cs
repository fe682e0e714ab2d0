/*
 * Pairs an image path with the DefaultImagesType that classifies it.
 */
using CustomActions.Common;

namespace PHR_MVVM.Business.Models
{
    public class DefaultImagesModel
    {
        public DefaultImagesType ImageType { get; set; }
        public string ImagePath { get; set; }
    }
}
