/*
 * Builds the rating card's layout in code: a translated header label and a horizontal
 * CollectionView over the binding context's Ratingitems, shrinking from 230 to 170 when
 * IsHeaderTextVisible is false; a share handler sends one item through NativeShare.
 */
using Newtonsoft.Json.Linq;
using Plugin.Calendars;
using PHR_MVVM.Business.Models;
using PHR_MVVM.Converters;
using PHR_MVVM.Features.NativeShare;
using PHR_MVVM.Theme;
using CustomActions.Common.Translation;
using Prism;
using Prism.Ioc;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents
{
	public partial class RatingCard : ContentView
	{
		/// <summary>
		/// Registered under "MainView" so bindings can use the card itself as their source.
		/// </summary>
		private RatingCard MainView;

        private void InitializeComponent()
        {
            MainView = this;
            var nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("MainView", MainView);

            var headerLabelStyle = new Style(typeof(Label));
            headerLabelStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 10, 0, 10) });
            headerLabelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = new Binding("SemiBoldFont", source: XFonts.Instasnce) });
            headerLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = new Binding("MedFontSize", source: XFonts.Instasnce) });
            headerLabelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = new Xamarin.Forms.Internals.DynamicResource("DarkGray") });

            var resources = new ResourceDictionary();
            resources.Add("InverseBooleanConverter", new InverseBooleanConverter());
            resources.Add("HeaderLabel", headerLabelStyle);
            Resources = resources;

            Padding = new Thickness(0);
            Margin = new Thickness(0, 0, 0, 10);

            var rootLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var headerLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Style = headerLabelStyle,
                Text = (string)((IMarkupExtension)new TranslateExtension { Text = "RateYourAppointements" }).ProvideValue(null)
            };
            headerLabel.SetBinding(IsVisibleProperty, new Binding("IsHeaderTextVisible", source: MainView));
            rootLayout.Children.Add(headerLabel);

            var ratingCollection = new CollectionView
            {
                BackgroundColor = Color.Transparent,
                HeightRequest = 230,
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                ItemSizingStrategy = ItemSizingStrategy.MeasureFirstItem,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Horizontal)
                {
                    HorizontalItemSpacing = 0,
                    VerticalItemSpacing = 0
                }
            };
            ratingCollection.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Ratingitems", BindingMode.TwoWay));
            ratingCollection.Scrolled += RatingCollection_Scrolled;

            var headerHiddenTrigger = new DataTrigger(typeof(CollectionView))
            {
                Binding = new Binding("IsHeaderTextVisible", BindingMode.TwoWay, source: MainView),
                Value = "False"
            };
            headerHiddenTrigger.Setters.Add(new Setter { Property = HeightRequestProperty, Value = 170d });
            ratingCollection.Triggers.Add(headerHiddenTrigger);

            var itemTemplateLoader = new RatingItemTemplate();
            itemTemplateLoader.root = this;
            var itemTemplate = new DataTemplate(itemTemplateLoader.LoadDataTemplate);
            itemTemplateLoader.parentValues = new object[] { itemTemplate, ratingCollection, rootLayout, this };
            ratingCollection.ItemTemplate = itemTemplate;
            rootLayout.Children.Add(ratingCollection);

            Content = rootLayout;
        }

        private async void Button_Shareclicked(object sender, EventArgs e)
        {
            var senter = (Button)sender;
            // A null CommandParameter shares nothing.
            var item = (ItemAppointmentRating)senter.CommandParameter;
            if (item != null)
            {
                List<Tuple<string, string>> strings = new List<Tuple<string, string>>();
                strings.Add(new Tuple<string, string>(item.CommentText, ""));
                // Only the image branch includes CommentText.
                if (item.ProviderImage != null && item.ProviderImage.Length > 0)
                    await NativeShare.Instasnce.ShareMultipleImageWithText(item.Title, item.Subtitle, strings, item.ProviderImage);
                else
                    await NativeShare.Instasnce.ShareWithText(item.Title, item.Subtitle, item.Title, item.Subtitle);
            }

        }

    }
}
