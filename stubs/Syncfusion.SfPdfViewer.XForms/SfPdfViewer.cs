// Stands in for Syncfusion's SfPdfViewer: a plain view holding the document stream and viewer settings; nothing is rendered.
using System.IO;
using Xamarin.Forms;

namespace Syncfusion.SfPdfViewer.XForms
{
    public class SfPdfViewer : View
    {
        /// <summary>
        /// The stream is only stored and never read here. Syncfusion's viewer loads and shows the
        /// document from it, with the toolbar, search and selection that these flags switch.
        /// </summary>
        public static readonly BindableProperty InputFileStreamProperty =
            BindableProperty.Create(nameof(InputFileStream), typeof(Stream), typeof(SfPdfViewer));

        public static readonly BindableProperty IsTextSearchEnabledProperty =
            BindableProperty.Create(nameof(IsTextSearchEnabled), typeof(bool), typeof(SfPdfViewer), true);

        public static readonly BindableProperty IsTextSelectionEnabledProperty =
            BindableProperty.Create(nameof(IsTextSelectionEnabled), typeof(bool), typeof(SfPdfViewer), true);

        public static readonly BindableProperty IsToolbarVisibleProperty =
            BindableProperty.Create(nameof(IsToolbarVisible), typeof(bool), typeof(SfPdfViewer), true);

        public static readonly BindableProperty ShowPageNumberProperty =
            BindableProperty.Create(nameof(ShowPageNumber), typeof(bool), typeof(SfPdfViewer), true);

        public Stream InputFileStream
        {
            get => (Stream)GetValue(InputFileStreamProperty);
            set => SetValue(InputFileStreamProperty, value);
        }

        public bool IsTextSearchEnabled
        {
            get => (bool)GetValue(IsTextSearchEnabledProperty);
            set => SetValue(IsTextSearchEnabledProperty, value);
        }

        public bool IsTextSelectionEnabled
        {
            get => (bool)GetValue(IsTextSelectionEnabledProperty);
            set => SetValue(IsTextSelectionEnabledProperty, value);
        }

        public bool IsToolbarVisible
        {
            get => (bool)GetValue(IsToolbarVisibleProperty);
            set => SetValue(IsToolbarVisibleProperty, value);
        }

        public bool ShowPageNumber
        {
            get => (bool)GetValue(ShowPageNumberProperty);
            set => SetValue(ShowPageNumberProperty, value);
        }
    }
}
