/*
 * Pairs a default image type with the image path used for it.
 */
using Xamarin.Forms;
using CustomActions.Common;

namespace PHR_MVVM.Models
{
    public class DefaultImagesUIModel
    {
        public DefaultImagesType ImageType { get; set; }
        public string ImagePath { get; set; }
    }
}
