/*
 * Builds the card result page's header and, each time the page appears, creates in code the item
 * templates for the lab result image list and the attachment list, binding both to the page's
 * CardResultViewModel. Taps in either list run that view model's ImageTappedCommand. A static
 * helper builds a lab result row template whose fields are bound by property name.
 */
using CustomActions.Common.Translation;
using PHR_MVVM.DataTemplates.CardResultsDataTemplates;
using PHR_MVVM.Theme;
using PHR_MVVM.ViewModels.MedicalHistory;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.MedicalHistory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardResultPage : CentralizedContentPage
    {
        /// <summary>
        /// Sets the back and home buttons and the translated title once, after InitializeComponent
        /// has created the named elements.
        /// </summary>
        public CardResultPage()
        {
            InitializeComponent();
            page.IsBackButtonVisible = true;
            page.IsHomeButtonVisible = true;

            page.TitleText = Translator.GetString(LocalizationResourceManager.Instance[nameof(Texts.CardResult)]);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The BindingContext must already be a CardResultViewModel when the page appears. Any
            // other type makes the cast throw, and a null context fails on the first property
            // access.
            var carselModel = (CardResultViewModel)BindingContext;
            // The template is set before the items source, so each item is built with it. Because
            // this runs on every appearance, both templates are replaced each time the page is
            // shown.
            BindableLayout.SetItemTemplate(ContainerOfList, new DataTemplate(() =>
            {
                var imageListGrid = new Grid
                {
                    Margin = new Thickness(0),
                };
                var imageListTemp = new ImageResultItemTemplate();
                // The binding searches up the visual tree for a CardResultViewModel binding
                // context. The command therefore comes from the page's view model rather than from
                // the item, whose context is a single lab result.
                imageListTemp.SetBinding(ImageResultItemTemplate.ImageResultItemTappedCommandProperty, new Binding(path: nameof(carselModel.ImageTappedCommand), source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(CardResultViewModel))));
                imageListGrid.Children.Add(imageListTemp);

                return imageListGrid;
            }));
            BindableLayout.SetItemsSource(ContainerOfList, carselModel.AcceptedLabResults);

            attachs.ItemTemplate = new DataTemplate(() =>
            {
                var pdfIcon = new Image
                {
                    Source = "pdficon.png",
                    WidthRequest = 80,
                    HeightRequest = 80,
                    Aspect = Aspect.AspectFit,
                };

                Grid.SetRow(pdfIcon, 0);
                var pdfName = new Label()
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.Black,

                };
                // Binding to XFonts.Instasnce lets the label follow changes to RegularFont instead
                // of copying its value once.
                pdfName.SetBinding(Label.FontFamilyProperty, new Binding(nameof(XFonts.RegularFont), source: XFonts.Instasnce));
                pdfName.SetBinding(Label.TextProperty, new Binding("BindableName"));

                Grid.SetRow(pdfName, 1);
                var attachTapGesture = new TapGestureRecognizer();
                // The path goes through attachs.BindingContext because each item's own context is
                // one attachment. The same view model command therefore serves both lists.
                attachTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext." + nameof(carselModel.ImageTappedCommand), source: attachs));
                // The path "." sends the tapped attachment itself as the command parameter.
                attachTapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                // Both rows are Auto, so the icon in row 0 and the name in row 1 take only their
                // measured height.
                var singleAttachGrid = new Grid
                {
                    RowDefinitions = {
                            new RowDefinition {Height = new GridLength(0, GridUnitType.Auto)},
                            new RowDefinition{Height=new GridLength(0,GridUnitType.Auto)},
                        },
                    GestureRecognizers={
                            attachTapGesture
                        },
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Children = { pdfIcon, pdfName },
                };

                return singleAttachGrid;
            });
            attachs.ItemsSource = carselModel.AttachIDResponseModel;
        }

        private static DataTemplate CreateLabResultTemplate()
        {
            return new DataTemplate(() =>
            {
                var labResultTemp = new LabResultItemTemplate();
                // Each binding path is a property name looked up on the item at runtime. A
                // mismatched name leaves that field empty instead of causing a compile error.
                labResultTemp.SetBinding(LabResultItemTemplate.LabResultItemMaxValueProperty, new Binding("max"));
                labResultTemp.SetBinding(LabResultItemTemplate.LabResultItemMinValueProperty, new Binding("min"));
                labResultTemp.SetBinding(LabResultItemTemplate.LabResultItemNormalityProperty, new Binding("normality"));
                labResultTemp.SetBinding(LabResultItemTemplate.LabResultItemResultProperty, new Binding("result"));
                labResultTemp.SetBinding(LabResultItemTemplate.LabResultItemTitleProperty, new Binding("enName"));
                labResultTemp.SetBinding(LabResultItemTemplate.LabResultItemUnitProperty, new Binding("unit"));

                return labResultTemp;
            });
        }

    }
}
