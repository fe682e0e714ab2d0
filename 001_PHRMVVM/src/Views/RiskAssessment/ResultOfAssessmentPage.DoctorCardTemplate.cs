/*
 * Builds in code the item view for one doctor card: a ContentView wrapping a rounded Frame whose
 * two-column grid holds the doctor image on the left and the details on the right. The details are
 * a name, a specialty, a nested hospital list and a book button. Bindings without a source resolve
 * against each doctor item. Bindings with source root read through the page's BindingContext, so
 * the card width and the booking command come from the page's view model rather than the item.
 * Fonts and gradient colours bind to the shared XFonts.Instasnce and XConfig.Instasnce objects.
 */
using CustomActions.Common.Translation;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using PHR_MVVM.Theme;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.RiskAssessment
{
	public partial class ResultOfAssessmentPage : ContentPage
	{
		private sealed partial class DoctorCardTemplateLoader
		{
			/// <summary>
			/// Page whose BindingContext supplies the card width and booking command; assign it
			/// before calling LoadDataTemplate, since those bindings use it as their source.
			/// </summary>
			internal ResultOfAssessmentPage root;

			internal object LoadDataTemplate()
			{
				var doctorCard = new ContentView
				{
					Margin = new Thickness(0),
					Padding = new Thickness(0),
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				// The path goes through BindingContext because the source is the page itself, so
				// every card takes the same width from the page's DoctorsollectionViewSize.
				doctorCard.SetBinding(VisualElement.WidthRequestProperty, new Binding("BindingContext.DoctorsollectionViewSize", source: root));

				var cardFrame = new Frame
				{
					Margin = new Thickness(5),
					Padding = new Thickness(0),
					CornerRadius = 6f,
					HasShadow = false,
					IsClippedToBounds = true
				};

				// The Auto column sizes to the image's 100-unit width request, and the Star column
				// gives the details all remaining width.
				var cardGrid = new Grid
				{
					Margin = new Thickness(0),
					Padding = new Thickness(0),
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = GridLength.Auto },
						new ColumnDefinition { Width = GridLength.Star }
					},
					HorizontalOptions = LayoutOptions.FillAndExpand
				};

				// The same placeholder shows while loading and on failure, and
				// DownsampleToViewSize decodes the image near its 100 by 150 display size rather
				// than at full resolution.
				var doctorImage = new CachedImage
				{
					Margin = new Thickness(0),
					Aspect = Aspect.Fill,
					CacheDuration = TimeSpan.FromDays(30),
					DownsampleToViewSize = true,
					ErrorPlaceholder = "VisitingDoctorDefaultImg.png",
					HeightRequest = 150d,
					LoadingPlaceholder = "VisitingDoctorDefaultImg.png",
					VerticalOptions = LayoutOptions.CenterAndExpand,
					WidthRequest = 100d
				};
				Grid.SetColumn(doctorImage, 0);
				doctorImage.SetBinding(CachedImage.SourceProperty, new Binding("DoctorImage"));
				cardGrid.Children.Add(doctorImage);

				// The Star row gives the name, specialty and hospitals the spare height, while the
				// Auto row fits the 32-unit button at the bottom.
				var detailsGrid = new Grid
				{
					Padding = new Thickness(7d, 5d),
					RowDefinitions =
					{
						new RowDefinition { Height = GridLength.Star },
						new RowDefinition { Height = GridLength.Auto }
					}
				};
				Grid.SetColumn(detailsGrid, 1);

				var infoLayout = new StackLayout
				{
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetRow(infoLayout, 0);

				// MaxLines of 1 keeps a long name to a single line.
				var nameLabel = new Label
				{
					LineBreakMode = LineBreakMode.WordWrap,
					MaxLines = 1
				};
				nameLabel.SetBinding(Label.FontFamilyProperty, new Binding("SemiBoldFont", source: XFonts.Instasnce));
				nameLabel.SetBinding(Label.FontSizeProperty, new Binding("LargeSFontSize", source: XFonts.Instasnce));
				nameLabel.SetBinding(Label.TextProperty, new Binding("DoctorName"));
				nameLabel.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");
				infoLayout.Children.Add(nameLabel);

				var specialtyLabel = new Label();
				specialtyLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
				specialtyLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
				specialtyLabel.SetBinding(Label.TextProperty, new Binding("SpecialtyName"));
				specialtyLabel.SetDynamicResource(Label.TextColorProperty, "BlackColorOp60");
				infoLayout.Children.Add(specialtyLabel);

				var hospitalsLayout = new StackLayout
				{
					BackgroundColor = Color.Transparent,
					Spacing = 6d
				};
				// Repeats the hospital template once for each entry in the doctor item's
				// DoctorHospitalDataDTO, with each entry as that row's binding context.
				hospitalsLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("DoctorHospitalDataDTO"));

				var hospitalTemplate = CreateHospitalTemplate();
				BindableLayout.SetItemTemplate(hospitalsLayout, hospitalTemplate);
				infoLayout.Children.Add(hospitalsLayout);
				detailsGrid.Children.Add(infoLayout);

				// The text is translated once by calling ProvideValue here, so it is a fixed
				// string rather than a binding.
				var bookButton = new Button
				{
					Margin = new Thickness(0d, 0d, 0d, 10d),
					Padding = new Thickness(0),
					CornerRadius = 6,
					HeightRequest = 32d,
					HorizontalOptions = LayoutOptions.StartAndExpand,
					Text = (string)((IMarkupExtension)new TranslateExtension { Text = "BookNow" }).ProvideValue(null),
					VerticalOptions = LayoutOptions.CenterAndExpand,
					WidthRequest = 112d
				};
				Grid.SetRow(bookButton, 1);
				bookButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.NavigateToDoctorProfileCommand", source: root));
				// The "." path passes the whole doctor item to the page command, which identifies
				// the chosen doctor.
				bookButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
				bookButton.SetBinding(Button.FontFamilyProperty, new Binding("SemiBoldFont", source: XFonts.Instasnce));
				bookButton.SetBinding(Button.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
				bookButton.SetDynamicResource(Button.TextColorProperty, "White");

				// Runs horizontally from left to right. With stops at 0.1 and 1, the first tenth
				// of the width stays solid dark before blending to the light colour.
				var buttonGradient = new LinearGradientBrush
				{
					StartPoint = new Point(0, 0),
					EndPoint = new Point(1, 0)
				};
				var darkStop = new GradientStop { Offset = 0.1f };
				darkStop.SetBinding(GradientStop.ColorProperty, new Binding("App_Dark_Main", source: XConfig.Instasnce));
				buttonGradient.GradientStops.Add(darkStop);
				var lightStop = new GradientStop { Offset = 1f };
				lightStop.SetBinding(GradientStop.ColorProperty, new Binding("App_Light_Main", source: XConfig.Instasnce));
				buttonGradient.GradientStops.Add(lightStop);
				bookButton.Background = buttonGradient;

				detailsGrid.Children.Add(bookButton);
				cardGrid.Children.Add(detailsGrid);
				cardFrame.Content = cardGrid;
				doctorCard.Content = cardFrame;
				return doctorCard;
			}
		}
	}
}
