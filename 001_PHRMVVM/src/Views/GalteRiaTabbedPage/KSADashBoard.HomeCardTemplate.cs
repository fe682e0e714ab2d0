/*
 * Builds the item template for the dashboard's home cards. Each card is a rounded frame around a
 * two-column grid, with an image over a loading spinner on the left and truncated body text on the
 * right. Per-card values such as colours, image, text and visibility bind to the item. Flow
 * direction, width and the tap command bind to the page's own binding context. The spinner colour
 * is looked up in the page's resources first, then the application's.
 */
using System.Runtime.CompilerServices;
using CustomActions.Common.Translation;
using FFImageLoading.Forms;
using PHR_MVVM.Theme;
using PHR_MVVM.CustomComponents;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using CustomActions.Common.Cache;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.GalteRiaTabbedPage
{
	public partial class KSADashBoard : BaseContentPage
	{
		private DataTemplate CreateHomeCardTemplate()
		{
			return new DataTemplate(() =>
			{
				var cardView = new ContentView
				{
					Margin = new Thickness(0, 5),
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				// With source: this, these paths read from the page's BindingContext rather than
				// the item, so every card shares the page's direction and width.
				cardView.SetBinding(Xamarin.Forms.ContentView.FlowDirectionProperty, new Binding("BindingContext.AppFlowDirection", source: this));
				cardView.SetBinding(Xamarin.Forms.ContentView.IsVisibleProperty, new Binding("IsVisible"));
				cardView.SetBinding(Xamarin.Forms.ContentView.WidthRequestProperty, new Binding("BindingContext.ProperVisitingCollectionViewSize", source: this));

				var cardFrame = new Frame
				{
					Margin = new Thickness(0),
					Padding = new Thickness(0),
					CornerRadius = 6f,
					HasShadow = false,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					IsClippedToBounds = true,
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				cardFrame.SetBinding(Frame.BackgroundColorProperty, new Binding("BackGroundColor"));

				var cardGrid = new Grid
				{
					Margin = new Thickness(0),
					Padding = new Thickness(0),
					ColumnDefinitions = new ColumnDefinitionCollection
					{
						new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) }
					},
					ColumnSpacing = 10,
					HeightRequest = 80
				};

				var cardTap = new TapGestureRecognizer();
				cardTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.HomeCardsActionCommand", source: this));
				// Binding "." passes the whole item as the parameter, so the shared command can
				// tell which card was tapped.
				cardTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
				cardGrid.GestureRecognizers.Add(cardTap);

				// The spinner and the image share column 0, and the image is added later, so it is
				// drawn above the spinner in that cell.
				var loadingIndicator = new ActivityIndicator
				{
					IsRunning = true,
					Scale = 0.5,
					Color = (Color)FindResource("OceanBlueColor")
				};
				Grid.SetColumn(loadingIndicator, 0);
				cardGrid.Children.Add(loadingIndicator);

				var backgroundImage = new CachedImage
				{
					Margin = new Thickness(0),
					Aspect = Aspect.Fill,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				Grid.SetColumn(backgroundImage, 0);
				backgroundImage.SetBinding(CachedImage.SourceProperty, new Binding("BackGroundImage"));
				cardGrid.Children.Add(backgroundImage);

				var bodyLabel = new Label
				{
					FontAttributes = FontAttributes.None,
					HorizontalOptions = LayoutOptions.Start,
					LineBreakMode = LineBreakMode.TailTruncation,
					MaxLines = 4,
					VerticalOptions = LayoutOptions.Center,
					VerticalTextAlignment = TextAlignment.Center
				};
				Grid.SetColumn(bodyLabel, 1);
				// Font family and size come from the shared XFonts instance, not from the item.
				bodyLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
				bodyLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
				bodyLabel.SetBinding(Label.TextProperty, new Binding("Body"));
				bodyLabel.SetBinding(Label.TextColorProperty, new Binding("TextColor"));
				cardGrid.Children.Add(bodyLabel);

				cardFrame.Content = cardGrid;
				cardView.Content = cardFrame;
				return cardView;
			});
		}

		private object FindResource(string key)
		{
			// The page dictionary is checked first. A key missing there falls through to the
			// application dictionary, whose indexer throws if that dictionary lacks the key too.
			if (Resources != null && Resources.TryGetValue(key, out var value))
			{
				return value;
			}
			return Xamarin.Forms.Application.Current.Resources[key];
		}
	}
}
