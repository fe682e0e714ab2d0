/*
 * Chooses which of two XAML-assigned templates renders each attachment item, depending on whether
 * the item is a PDF.
 */
using Xamarin.Forms;

namespace PHR_MVVM.DataTemplates.CardResultsDataTemplates
{
    public class ImagePdfDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ImageItemTemplate { get; set; }
        public DataTemplate PDFItemTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Items of any other type, or null, fall through to the image template.
            if (item is Business.Models.AttachmentDTOModel attachmentDTO && attachmentDTO.IsPdf)
            {
                return PDFItemTemplate;
            }
            return ImageItemTemplate;
        }
    }
}
