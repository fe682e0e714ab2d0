/*
 * Displays one health article entry as a reusable layout whose content comes from bindable
 * properties set by the page that hosts it. Each CLR property wraps GetValue and SetValue on its
 * BindableProperty, so values set by bindings and by code land in the same store. A tap reaches
 * ArticleItem_Tapped, which forwards it as ItemTappedEvent.
 */
using Prism.Commands;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HealthyArticleItemTemplate : StackLayout
    {
        /// <summary>
        /// Defaults to TwoWay, so a binding on CoverImage also writes changes made on this view
        /// back to the source.
        /// </summary>
        public static BindableProperty CoverImageProperty = BindableProperty.Create(nameof(CoverImage), typeof(ImageSource), typeof(HealthyArticleItemTemplate), null, BindingMode.TwoWay);
        public static readonly BindableProperty ArticleTitleProperty = BindableProperty.Create(nameof(ArticleTitle), typeof(string), typeof(HealthyArticleItemTemplate), null, BindingMode.OneWay);
        public static readonly BindableProperty CategoryProperty = BindableProperty.Create(nameof(Category), typeof(string), typeof(HealthyArticleItemTemplate), null, BindingMode.OneWay);
        /// <summary>
        /// Creation date and reading duration are plain strings, so the hosting page formats them
        /// before binding.
        /// </summary>
        public static readonly BindableProperty CreationDateProperty = BindableProperty.Create(nameof(CreationDate), typeof(string), typeof(HealthyArticleItemTemplate), null, BindingMode.OneWay);
        public static readonly BindableProperty ReadingDurationProperty = BindableProperty.Create(nameof(ReadingDuration), typeof(string), typeof(HealthyArticleItemTemplate), null, BindingMode.OneWay);
        /// <summary>
        /// Holds the command a page binds for taps. The tap handler here raises only the event and
        /// does not execute this command.
        /// </summary>
        public static BindableProperty ItemTappedCommandProperty = BindableProperty.Create(nameof(ItemTappedCommand), typeof(DelegateCommand<object>), typeof(HealthyArticleItemTemplate), null, BindingMode.TwoWay);


        public ImageSource CoverImage
        {
            get { return (ImageSource)GetValue(CoverImageProperty); }
            set { SetValue(CoverImageProperty, value); }
        }

        public string ArticleTitle
        {
            get { return (string)GetValue(ArticleTitleProperty); }
            set { SetValue(ArticleTitleProperty, value); }
        }

        public string Category
        {
            get { return (string)GetValue(CategoryProperty); }
            set { SetValue(CategoryProperty, value); }
        }

        public string CreationDate
        {
            get { return (string)GetValue(CreationDateProperty); }
            set { SetValue(CreationDateProperty, value); }
        }

        public string ReadingDuration
        {
            get { return (string)GetValue(ReadingDurationProperty); }
            set { SetValue(ReadingDurationProperty, value); }
        }

        public DelegateCommand<object> ItemTappedCommand
        {
            get { return (DelegateCommand<object>)GetValue(ItemTappedCommandProperty); }
            set { SetValue(ItemTappedCommandProperty, value); }
        }


        /// <summary>
        /// Subscribers receive the sender and arguments of the tap exactly as passed to the
        /// handler.
        /// </summary>
        public event EventHandler ItemTappedEvent;

        void ArticleItem_Tapped(object sender, EventArgs e)
        {
            // The null-conditional call makes a tap with no subscribers do nothing.
            this.ItemTappedEvent?.Invoke(sender, e);
        }

        public HealthyArticleItemTemplate()
        {
            // Builds the XAML-defined content compiled for this class.
            InitializeComponent();
        }
    }
}
