using global::System;
using System.Linq;
using static System.Linq.Enumerable;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using Syncfusion.XForms.Shimmer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
namespace PHR_MVVM.Views.Booking
{
	public partial class DoctorListPage : global::Xamarin.Forms.ContentPage
	{
		private sealed partial class ShimmerTemplateLoader
		{
			/// <summary>
			/// These are searched in array order for the name scope and resources, and the first
			/// match wins.
			/// </summary>
			internal object[] parentValues;

			/// <summary>
			/// Each call builds a new ViewCell with its own NameScope, so names never clash between
			/// recycled cells.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var placeholderColor = Color.FromRgb(232, 232, 232);

				var viewCell = new ViewCell();
				NameScope.SetNameScope(viewCell, new NameScope());

				var container = new StackLayout
				{
					Margin = new Thickness(0)
				};

				// The bindings below use the root page's BindingContext rather than the item's, so
				// every cell follows one page-level flag.
				var rootPage = FindRootPage();

				var shimmer = new SfShimmer();
				shimmer.SetValue(SfShimmer.AnimationDurationProperty, 2500d);
				shimmer.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
				// The shimmer animates only while the page's IsShimmerVisible is true.
				shimmer.SetBinding(SfShimmer.IsActiveProperty, new Binding("BindingContext.IsShimmerVisible", source: rootPage));
				shimmer.SetValue(Xamarin.Forms.Layout.IsClippedToBoundsProperty, true);
				shimmer.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
				// This needs a PaleGrey resource somewhere in the search; a null result makes the
				// Color unboxing throw.
				shimmer.WaveColor = (Color)FindResource("PaleGrey");
				shimmer.SetValue(SfShimmer.WaveDirectionProperty, WaveDirection.Default);

				// The wave turns right-to-left only when Rtl matches "true"; otherwise it keeps
				// the Default direction set above.
				var rtlTrigger = new DataTrigger(typeof(SfShimmer))
				{
					Binding = new Binding("BindingContext.Rtl", source: rootPage),
					Value = "true"
				};
				rtlTrigger.Setters.Add(new Setter
				{
					Property = SfShimmer.WaveDirectionProperty,
					Value = WaveDirection.RightToLeft
				});
				shimmer.Triggers.Add(rtlTrigger);

				var contentLayout = new StackLayout
				{
					Margin = new Thickness(9, 18),
					Padding = new Thickness(0),
					Orientation = StackOrientation.Vertical,
					Spacing = 8d
				};

				// The Auto column fits the 40x40 avatar, and the Star column gives the title the
				// rest of the width.
				var headerGrid = new Grid
				{
					ColumnDefinitions = new ColumnDefinitionCollection
					{
						new ColumnDefinition { Width = GridLength.Auto },
						new ColumnDefinition { Width = GridLength.Star }
					}
				};

				var avatarFrame = new Frame
				{
					Margin = new Thickness(0),
					Padding = new Thickness(0),
					BackgroundColor = placeholderColor,
					BorderColor = Color.Transparent,
					CornerRadius = 6f,
					HasShadow = false,
					HeightRequest = 40d,
					HorizontalOptions = LayoutOptions.StartAndExpand,
					IsClippedToBounds = true,
					VerticalOptions = LayoutOptions.StartAndExpand,
					WidthRequest = 40d
				};
				Grid.SetColumn(avatarFrame, 0);
				headerGrid.Children.Add(avatarFrame);

				var titleFrame = new Frame
				{
					Margin = new Thickness(0),
					Padding = new Thickness(0),
					BackgroundColor = placeholderColor,
					CornerRadius = 6f,
					HasShadow = false,
					HeightRequest = 30d,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					IsClippedToBounds = true,
					VerticalOptions = LayoutOptions.CenterAndExpand
				};
				Grid.SetColumn(titleFrame, 1);
				headerGrid.Children.Add(titleFrame);

				contentLayout.Children.Add(headerGrid);

				var lineFrame = new Frame
				{
					Margin = new Thickness(0),
					Padding = new Thickness(0),
					BackgroundColor = placeholderColor,
					CornerRadius = 6f,
					HasShadow = false,
					HeightRequest = 30d,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					IsClippedToBounds = true,
					VerticalOptions = LayoutOptions.CenterAndExpand
				};
				contentLayout.Children.Add(lineFrame);

				// Two Star columns split the footer width evenly between the two placeholders.
				var footerGrid = new Grid
				{
					ColumnDefinitions = new ColumnDefinitionCollection
					{
						new ColumnDefinition { Width = GridLength.Star },
						new ColumnDefinition { Width = GridLength.Star }
					}
				};

				var leftFrame = new Frame
				{
					Margin = new Thickness(0),
					Padding = new Thickness(0),
					BackgroundColor = placeholderColor,
					CornerRadius = 6f,
					HasShadow = false,
					HeightRequest = 30d,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					IsClippedToBounds = true,
					VerticalOptions = LayoutOptions.CenterAndExpand
				};
				Grid.SetColumn(leftFrame, 0);
				footerGrid.Children.Add(leftFrame);

				var rightFrame = new Frame
				{
					Margin = new Thickness(0),
					Padding = new Thickness(0),
					BackgroundColor = placeholderColor,
					CornerRadius = 6f,
					HasShadow = false,
					HeightRequest = 30d,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					IsClippedToBounds = true,
					VerticalOptions = LayoutOptions.CenterAndExpand
				};
				Grid.SetColumn(rightFrame, 1);
				footerGrid.Children.Add(rightFrame);

				contentLayout.Children.Add(footerGrid);

				// The custom view is assigned only after contentLayout is complete.
				shimmer.SetValue(SfShimmer.CustomViewProperty, contentLayout);
				container.Children.Add(shimmer);
				viewCell.View = container;
				return viewCell;
			}

			/// <summary>
			/// Returns the first element named RootPage found in any parent name scope, or null if
			/// there is none.
			/// </summary>
			private object FindRootPage()
			{
				foreach (var value in parentValues)
				{
					if (value is BindableObject bindable && NameScope.GetNameScope(bindable) is INameScope scope)
					{
						var found = scope.FindByName("RootPage");
						if (found != null)
							return found;
					}
				}
				return null;
			}

			/// <summary>
			/// Resources on parent elements win over application resources; returns null when
			/// neither has the key.
			/// </summary>
			private object FindResource(string key)
			{
				foreach (var value in parentValues)
				{
					if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var resource))
						return resource;
				}
				if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appResource))
					return appResource;
				return null;
			}
		}
	}
}
