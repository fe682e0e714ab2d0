/*
 * Builds the offers page in code: a bound offers list with an empty-state panel.
 */
using CustomActions.Common.Translation;
using PHR_MVVM.Converters;
using PHR_MVVM.Theme;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PHR_MVVM.Views.Offer
{
	public partial class MyOfferPage : ContentPage
	{
		/// <summary>
		/// The list and the empty panel share grid row 0, and IsEmpty decides whether the panel
		/// shows.
		/// </summary>
		private void InitializeComponent()
		{
			var baseView = new BaseContentPage();
			var contentGrid = new Grid();
			var offersList = new CollectionView();
			var itemTemplate = new DataTemplate();
			var emptyState = new StackLayout();
			var emptyImage = new Image();
			var noOfferLabel = new Label();
			var viewOffersListLabel = new Label();
			var viewOffersFrame = new Frame();
			var viewOffersGrid = new Grid();
			var viewOffersBackground = new Image();
			var viewOffersLabel = new Label();

			var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
			NameScope.SetNameScope(this, nameScope);
			nameScope.RegisterName("RootPage", this);
			if (StyleId == null)
			{
				StyleId = "RootPage";
			}
			nameScope.RegisterName("BaseView", baseView);
			if (baseView.StyleId == null)
			{
				baseView.StyleId = "BaseView";
			}
			RootPage = this;
			BaseView = baseView;

			Resources = new ResourceDictionary
			{
				{ "InverseBooleanConverter", new InverseBooleanConverter() },
				{ "ZeroPriceConverter", new ZeroPriceConverter() }
			};
			SetValue(ViewModelLocator.AutowireViewModelProperty, (bool?)true);
			SetDynamicResource(BackgroundColorProperty, "PaleGrey");
			NavigationPage.SetHasNavigationBar(this, false);

			baseView.SetBinding(BaseContentPage.FirstItem_ClickCommand_BaseProperty, "BackBtnCommand");
			baseView.SetValue(BaseContentPage.FirstItem_Icon_BaseProperty, FACodes.ChevronLeft);
			baseView.NavBarText_Base = (string)new TranslateExtension { Text = "MyOffer" }.ProvideValue(null);

			offersList.Margin = new Thickness(20, 15, 20, 15);
			offersList.SetDynamicResource(VisualElement.BackgroundColorProperty, "PaleGrey");
			offersList.HorizontalOptions = LayoutOptions.FillAndExpand;
			offersList.HorizontalScrollBarVisibility = ScrollBarVisibility.Never;
			offersList.SetBinding(ItemsView.ItemsSourceProperty, "MyOfferListItems");
			offersList.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
			offersList.ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical)
			{
				HorizontalItemSpacing = 0,
				VerticalItemSpacing = 10
			};
			var itemTemplateLoader = new OfferTemplateLoader
			{
				parentValues = new object[] { itemTemplate, offersList, contentGrid, baseView, this },
				root = this
			};
			((IDataTemplate)itemTemplate).LoadTemplate = itemTemplateLoader.LoadDataTemplate;
			offersList.ItemTemplate = itemTemplate;
			contentGrid.Children.Add(offersList);

			Grid.SetRow(emptyState, 0);
			emptyState.Padding = new Thickness(0, 20);
			emptyState.SetDynamicResource(VisualElement.BackgroundColorProperty, "PaleGrey");
			emptyState.SetBinding(VisualElement.IsVisibleProperty, "IsEmpty");
			emptyState.Spacing = 25;
			emptyState.VerticalOptions = LayoutOptions.CenterAndExpand;

			emptyImage.HeightRequest = 145;
			emptyImage.Source = "img_empty";
			emptyImage.WidthRequest = 145;
			emptyState.Children.Add(emptyImage);

			noOfferLabel.SetBinding(Label.FontFamilyProperty, new Binding("SemiBoldFont", source: XFonts.Instasnce));
			noOfferLabel.SetBinding(Label.FontSizeProperty, new Binding("LargeSFontSize", source: XFonts.Instasnce));
			noOfferLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
			noOfferLabel.Text = (string)new TranslateExtension { Text = "DidNotUseOffer" }.ProvideValue(null);
			noOfferLabel.SetDynamicResource(Label.TextColorProperty, "TextGrayColor");
			emptyState.Children.Add(noOfferLabel);

			viewOffersListLabel.SetBinding(Label.FontFamilyProperty, new Binding("SemiBoldFont", source: XFonts.Instasnce));
			viewOffersListLabel.SetBinding(Label.FontSizeProperty, new Binding("LargeSFontSize", source: XFonts.Instasnce));
			viewOffersListLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
			viewOffersListLabel.HorizontalTextAlignment = TextAlignment.Center;
			viewOffersListLabel.Text = (string)new TranslateExtension { Text = "ViewOffersList" }.ProvideValue(null);
			viewOffersListLabel.SetDynamicResource(Label.TextColorProperty, "HeaderTextColor");
			emptyState.Children.Add(viewOffersListLabel);

			viewOffersFrame.Margin = new Thickness(10, 50, 10, 0);
			viewOffersFrame.Padding = new Thickness(0);
			viewOffersFrame.CornerRadius = 10f;
			viewOffersFrame.HasShadow = false;
			viewOffersFrame.HeightRequest = 48;
			viewOffersFrame.IsClippedToBounds = true;
			viewOffersFrame.VerticalOptions = LayoutOptions.EndAndExpand;

			var viewOffersTap = new TapGestureRecognizer();
			viewOffersTap.SetBinding(TapGestureRecognizer.CommandProperty, "GoToMyOffersCommand");
			viewOffersTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
			viewOffersGrid.GestureRecognizers.Add(viewOffersTap);

			viewOffersBackground.Aspect = Aspect.Fill;
			viewOffersBackground.HeightRequest = 48;
			viewOffersBackground.Source = "navbarbackground.png";
			viewOffersGrid.Children.Add(viewOffersBackground);

			viewOffersLabel.SetBinding(Label.FontFamilyProperty, new Binding("SemiBoldFont", source: XFonts.Instasnce));
			viewOffersLabel.FontSize = 15;
			viewOffersLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
			viewOffersLabel.Text = (string)new TranslateExtension { Text = "ViewOffers" }.ProvideValue(null);
			viewOffersLabel.SetDynamicResource(Label.TextColorProperty, "White");
			viewOffersLabel.VerticalOptions = LayoutOptions.Center;
			viewOffersGrid.Children.Add(viewOffersLabel);

			viewOffersFrame.Content = viewOffersGrid;
			emptyState.Children.Add(viewOffersFrame);
			contentGrid.Children.Add(emptyState);

			baseView.ContentView = contentGrid;
			Content = baseView;
		}
	}
}
