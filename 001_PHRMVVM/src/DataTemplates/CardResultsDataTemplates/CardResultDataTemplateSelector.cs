/*
 * Picks the row template for each card result item, based only on the item's runtime type.
 */
using Xamarin.Forms;

namespace PHR_MVVM.DataTemplates.CardResultsDataTemplates
{
    class CardResultDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate LabResultItemTemplate { get; set; }
        public DataTemplate ImageResultItemTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if(item is Models.InnerPage.LabComponentUIModel)
            {
                return LabResultItemTemplate;
            }
            else
            {
                // Every other item, null included, gets the image template, so an unrecognised
                // result type renders as an image.
                return ImageResultItemTemplate;
            }
        }
    }
}
