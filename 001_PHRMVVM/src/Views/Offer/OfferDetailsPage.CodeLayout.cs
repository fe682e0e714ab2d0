/*
 * Builds the offer details page in code: an offer card bound to Offer, shown above a list of
 * recommended offers.
 */
using CustomActions.Common.Translation;
using PHR_MVVM.Converters;
using PHR_MVVM.Theme;
using PHR_MVVM.Views.EmptyViews;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Offer
{
	public partial class OfferDetailsPage : ContentPage
	{
		private void InitializeComponent()
		{
			var zeroPriceConverter = new ZeroPriceConverter();
			var fonts = XFonts.Instasnce;
			var config = XConfig.Instasnce;

			var baseView = new BaseContentPage();
			RootPage = this;
			BaseView = baseView;

			Resources = new ResourceDictionary();
			Resources.Add("ZeroPriceConverter", zeroPriceConverter);
			SetValue(ViewModelLocator.AutowireViewModelProperty, (bool?)true);
			NavigationPage.SetHasNavigationBar(this, false);

			baseView.SetBinding(BaseContentPage.FirstItem_ClickCommand_BaseProperty, new Binding("BackBtnCommand"));
			baseView.SetValue(BaseContentPage.FirstItem_Icon_BaseProperty, FACodes.ChevronLeft);
			baseView.NavBarText_Base = Translate("OfferDetails");

			var mainGrid = new Grid
			{
				Margin = new Thickness(0),
				Padding = new Thickness(0),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Star }
				}
			};

			// Offer card
			var offerFrame = new Frame
			{
				Margin = new Thickness(0),
				Padding = new Thickness(0),
				BackgroundColor = Color.White,
				BorderColor = Color.Transparent,
				CornerRadius = 0f,
				HasShadow = false,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				IsClippedToBounds = true,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			offerFrame.SetBinding(BindingContextProperty, new Binding("Offer"));
			offerFrame.SetBinding(FlowDirectionProperty, new Binding("AppFlowDirection"));

			var offerGrid = new Grid
			{
				Margin = new Thickness(0),
				Padding = new Thickness(0),
				VerticalOptions = LayoutOptions.FillAndExpand,
				RowDefinitions =
				{
					new RowDefinition { Height = new GridLength(220) },
					new RowDefinition { Height = GridLength.Star }
				}
			};

			var defaultImage = new Image
			{
				Margin = new Thickness(2),
				Aspect = Aspect.Fill,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Source = ImageSource.FromFile("ArticleDefault.jpg"),
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow(defaultImage, 0);
			offerGrid.Children.Add(defaultImage);

			var offerImage = new Image
			{
				Aspect = Aspect.Fill,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			offerImage.SetBinding(Image.SourceProperty, new Binding("Image"));
			Grid.SetRow(offerImage, 0);
			offerGrid.Children.Add(offerImage);

			var detailsLayout = new StackLayout
			{
				Padding = new Thickness(16),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Vertical,
				Spacing = 6,
				VerticalOptions = LayoutOptions.Start
			};
			Grid.SetRow(detailsLayout, 1);

			var nameLabel = new Label
			{
				FontAttributes = FontAttributes.None,
				FontSize = 16,
				HorizontalOptions = LayoutOptions.Start,
				LineBreakMode = LineBreakMode.WordWrap,
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			nameLabel.SetBinding(Label.FontFamilyProperty, new Binding("SemiBoldFont", source: fonts));
			nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
			nameLabel.SetBinding(Label.TextColorProperty, new Binding("App_Black", source: config));
			detailsLayout.Children.Add(nameLabel);

			// Hospitals
			var hospitalsRow = new StackLayout
			{
				Padding = new Thickness(0),
				HorizontalOptions = LayoutOptions.Start,
				Orientation = StackOrientation.Horizontal,
				Spacing = 5
			};

			var markerIcon = new FAControl
			{
				FontSize = 14,
				HorizontalOptions = LayoutOptions.Center,
				Text = FACodes.MapMarkerAlt,
				TextColor = Color.FromHex("#88C3F6"),
				VerticalOptions = LayoutOptions.Center
			};
			hospitalsRow.Children.Add(markerIcon);

			var hospitalsScroll = new ScrollView
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = ScrollOrientation.Horizontal
			};
			var hospitalsLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Spacing = 6
			};
			hospitalsLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Hospitals"));
			hospitalsLayout.SetValue(BindableLayout.ItemTemplateProperty, new DataTemplate(new HospitalItemTemplate { root = this }.LoadDataTemplate));
			hospitalsScroll.Content = hospitalsLayout;
			hospitalsRow.Children.Add(hospitalsScroll);
			detailsLayout.Children.Add(hospitalsRow);

			// Category
			var categoryFrame = new Frame
			{
				Padding = new Thickness(10, 3),
				BackgroundColor = Color.FromHex("#BDD1F5"),
				BorderColor = Color.Transparent,
				CornerRadius = 6f,
				HasShadow = false,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				IsClippedToBounds = true,
				VerticalOptions = LayoutOptions.Start
			};
			categoryFrame.SetBinding(FlowDirectionProperty, new Binding("AppFlowDirection"));

			var categoryLabel = new Label
			{
				FontAttributes = FontAttributes.None,
				FontSize = 14,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				LineBreakMode = LineBreakMode.TailTruncation,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				VerticalTextAlignment = TextAlignment.Center
			};
			categoryLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: fonts));
			categoryLabel.SetBinding(Label.TextProperty, new Binding("CategoryName"));
			categoryLabel.SetBinding(Label.TextColorProperty, new Binding("App_Dark_Main", source: config));
			categoryFrame.Content = categoryLabel;
			detailsLayout.Children.Add(categoryFrame);

			// Prices
			var pricesLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Spacing = 20
			};

			var newPriceLayout = new StackLayout
			{
				Padding = new Thickness(0),
				HorizontalOptions = LayoutOptions.Start,
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.Start
			};

			var newPriceLabel = new Label
			{
				FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			newPriceLabel.SetBinding(Label.FontFamilyProperty, new Binding("BoldFont", source: fonts));
			newPriceLabel.SetBinding(Label.TextProperty, new Binding("NewPrice", converter: zeroPriceConverter));
			newPriceLabel.SetBinding(Label.TextColorProperty, new Binding("App_Dark_Main", source: config));
			newPriceLayout.Children.Add(newPriceLabel);

			var newCurrencyLabel = new Label
			{
				FontSize = 14,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			newCurrencyLabel.SetBinding(Label.FontFamilyProperty, new Binding("MediumFont", source: fonts));
			newCurrencyLabel.SetBinding(Label.TextProperty, new Binding("Currency"));
			newCurrencyLabel.SetBinding(Label.TextColorProperty, new Binding("App_Black", source: config));
			var newPriceZeroTrigger = new DataTrigger(typeof(Label))
			{
				Binding = new Binding("NewPrice"),
				Value = "0"
			};
			newPriceZeroTrigger.Setters.Add(new Setter { Property = IsVisibleProperty, Value = false });
			newCurrencyLabel.Triggers.Add(newPriceZeroTrigger);
			newPriceLayout.Children.Add(newCurrencyLabel);
			pricesLayout.Children.Add(newPriceLayout);

			var oldPriceLayout = new StackLayout
			{
				Padding = new Thickness(0),
				HorizontalOptions = LayoutOptions.Start,
				Orientation = StackOrientation.Horizontal,
				Spacing = 0,
				IsVisible = false,
				VerticalOptions = LayoutOptions.FillAndExpand
			};

			var oldPriceLabel = new Label
			{
				FontSize = 14,
				HorizontalTextAlignment = TextAlignment.Center,
				TextDecorations = TextDecorations.Strikethrough,
				VerticalTextAlignment = TextAlignment.Center
			};
			oldPriceLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: fonts));
			oldPriceLabel.SetBinding(Label.TextProperty, new Binding("OldPrice", converter: zeroPriceConverter));
			oldPriceLabel.SetBinding(Label.TextColorProperty, new Binding("App_Border_Color", source: config));
			oldPriceLayout.Children.Add(oldPriceLabel);

			var spaceLabel = new Label
			{
				FontSize = 14,
				HorizontalTextAlignment = TextAlignment.Center,
				Text = " ",
				TextDecorations = TextDecorations.Strikethrough,
				VerticalTextAlignment = TextAlignment.Center
			};
			spaceLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: fonts));
			spaceLabel.SetBinding(Label.TextColorProperty, new Binding("App_Border_Color", source: config));
			oldPriceLayout.Children.Add(spaceLabel);

			var oldCurrencyLabel = new Label
			{
				FontSize = 14,
				HorizontalTextAlignment = TextAlignment.Center,
				TextDecorations = TextDecorations.Strikethrough,
				VerticalTextAlignment = TextAlignment.Center
			};
			oldCurrencyLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: fonts));
			oldCurrencyLabel.SetBinding(Label.TextProperty, new Binding("Currency"));
			oldCurrencyLabel.SetBinding(Label.TextColorProperty, new Binding("App_Border_Color", source: config));
			var oldPriceZeroTrigger = new DataTrigger(typeof(Label))
			{
				Binding = new Binding("OldPrice"),
				Value = "0"
			};
			oldPriceZeroTrigger.Setters.Add(new Setter { Property = IsVisibleProperty, Value = false });
			oldCurrencyLabel.Triggers.Add(oldPriceZeroTrigger);
			oldPriceLayout.Children.Add(oldCurrencyLabel);
			pricesLayout.Children.Add(oldPriceLayout);
			detailsLayout.Children.Add(pricesLayout);

			// Discount
			var discountLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Spacing = 10,
				IsVisible = false
			};

			var discountLabel = new Label
			{
				FontAttributes = FontAttributes.None,
				FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			discountLabel.SetBinding(Label.FontFamilyProperty, new Binding("BoldFont", source: fonts));
			discountLabel.SetBinding(Label.TextProperty, new Binding("Discount"));
			discountLabel.SetBinding(Label.TextColorProperty, new Binding("App_mango", source: config));
			discountLayout.Children.Add(discountLabel);

			var offLabel = new Label
			{
				FontAttributes = FontAttributes.None,
				FontSize = 14,
				HorizontalOptions = LayoutOptions.Start,
				Text = Translate("Off"),
				TextColor = Color.Black,
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			offLabel.SetBinding(Label.FontFamilyProperty, new Binding("MediumFont", source: fonts));
			discountLayout.Children.Add(offLabel);
			detailsLayout.Children.Add(discountLayout);

			// End date
			var endDateLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal
			};

			var endsLabel = new Label
			{
				FontAttributes = FontAttributes.None,
				FontSize = 14,
				HorizontalOptions = LayoutOptions.Start,
				LineBreakMode = LineBreakMode.WordWrap,
				Text = Translate("Ends"),
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			endsLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: fonts));
			endsLabel.SetBinding(Label.TextColorProperty, new Binding("App_Border_Color", source: config));
			endDateLayout.Children.Add(endsLabel);

			var endDateLabel = new Label
			{
				FontAttributes = FontAttributes.None,
				FontSize = 14,
				HorizontalOptions = LayoutOptions.Start,
				LineBreakMode = LineBreakMode.WordWrap,
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			endDateLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: fonts));
			endDateLabel.SetBinding(Label.TextProperty, new Binding("EndDate"));
			endDateLabel.SetBinding(Label.TextColorProperty, new Binding("App_Warning", source: config));
			endDateLayout.Children.Add(endDateLabel);
			detailsLayout.Children.Add(endDateLayout);

			// Description
			var descriptionLabel = new Label
			{
				Margin = new Thickness(0, 10),
				FontAttributes = FontAttributes.None,
				FontSize = 14,
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				LineBreakMode = LineBreakMode.WordWrap,
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			descriptionLabel.SetBinding(Label.FontFamilyProperty, new Binding("SemiBoldFont", source: fonts));
			descriptionLabel.SetBinding(Label.TextProperty, new Binding("Description"));
			descriptionLabel.SetBinding(Label.TextColorProperty, new Binding("App_Info", source: config));
			detailsLayout.Children.Add(descriptionLabel);

			var getOfferButton = new Button
			{
				Margin = new Thickness(0, 9),
				Padding = new Thickness(30, 3),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Text = Translate("GetOffer"),
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			getOfferButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.GoToCustomerinfoCommand", source: this));
			getOfferButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
			getOfferButton.SetDynamicResource(StyleProperty, "btnStyle");
			detailsLayout.Children.Add(getOfferButton);

			offerGrid.Children.Add(detailsLayout);
			offerFrame.Content = offerGrid;
			mainGrid.Children.Add(offerFrame);

			// Recommended offers
			var recommendedGrid = new Grid
			{
				Padding = new Thickness(10),
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Star }
				}
			};
			Grid.SetRow(recommendedGrid, 1);

			var youMayAlsoLikeLabel = new Label
			{
				FontSize = 16,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				Text = Translate("YouMayAlsoLike"),
				VerticalTextAlignment = TextAlignment.Center
			};
			youMayAlsoLikeLabel.SetBinding(Label.FontFamilyProperty, new Binding("SemiBoldFont", source: fonts));
			youMayAlsoLikeLabel.SetBinding(Label.TextColorProperty, new Binding("App_DashBoard_Black", source: config));
			recommendedGrid.Children.Add(youMayAlsoLikeLabel);

			var emptyFrame = new Frame
			{
				Margin = new Thickness(0),
				Padding = new Thickness(48, 12),
				CornerRadius = 6f,
				HasShadow = false,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				IsClippedToBounds = true,
				IsVisible = false
			};
			Grid.SetRow(emptyFrame, 1);
			var noRecommendedTrigger = new DataTrigger(typeof(Frame))
			{
				Binding = new Binding("RecommandedOfferListItems.Count"),
				Value = "0"
			};
			noRecommendedTrigger.Setters.Add(new Setter { Property = IsVisibleProperty, Value = true });
			emptyFrame.Triggers.Add(noRecommendedTrigger);

			var emptyView = new EmptyView
			{
				Margin = new Thickness(0, 0, 0, 0),
				Padding = new Thickness(0),
				BackgroundColor = Color.Transparent,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			emptyView.SetValue(EmptyView.EmptyViewImageProperty, "OfferEmptyView.gif");
			emptyView.SetValue(EmptyView.EmptyViewImageHeightProperty, 90);
			emptyView.SetValue(EmptyView.EmptyViewImageWidthProperty, 90);
			emptyView.EmptyViewMainMsg = Translate("NoOfferCategory");
			emptyFrame.Content = emptyView;
			recommendedGrid.Children.Add(emptyFrame);

			var recommendedScroll = new ScrollView
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = ScrollOrientation.Horizontal,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow(recommendedScroll, 1);

			var recommendedLayout = new StackLayout
			{
				BackgroundColor = Color.Transparent,
				Orientation = StackOrientation.Horizontal,
				Spacing = 6
			};
			recommendedLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("RecommandedOfferListItems"));
			recommendedLayout.SetBinding(FlowDirectionProperty, new Binding("AppFlowDirection"));
			recommendedLayout.SetValue(BindableLayout.ItemTemplateProperty, new DataTemplate(new RecommendedOfferItemTemplate { root = this }.LoadDataTemplate));
			recommendedScroll.Content = recommendedLayout;
			recommendedGrid.Children.Add(recommendedScroll);

			mainGrid.Children.Add(recommendedGrid);

			var pageScroll = new ScrollView
			{
				Content = mainGrid
			};
			baseView.ContentView = pageScroll;
			SetValue(ContentProperty, baseView);
		}

		private static string Translate(string key)
		{
			// Resolves the key by calling TranslateExtension's ProvideValue with no service
			// provider.
			return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
		}
	}
}
