/*
 * Builds a rating card whose XAML loads in the constructor, which then mirrors the layout
 * right-to-left when the app language matches ar. A bindable flag lets hosts toggle the header
 * text, and scrolling the rating collection reports an analytics event.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PHR_MVVM.Helpers;
using CustomActions.Common.Cache;
using CustomActions.Common.Language;

namespace PHR_MVVM.CustomComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RatingCard : ContentView
    {

        #region Properties
        /// <summary>
        /// The default for bool is false, so the header text stays hidden unless a host sets it.
        /// </summary>
        public static readonly BindableProperty IsHeaderTextVisibleProperty = BindableProperty.Create(propertyName: nameof(IsHeaderTextVisible), returnType: typeof(bool), declaringType: typeof(RatingCard), defaultValue: default);
        public bool IsHeaderTextVisible
        {
            get { return (bool)GetValue(IsHeaderTextVisibleProperty); }
            set { SetValue(IsHeaderTextVisibleProperty, value); }
        }
        #endregion
        #region ctor
        public RatingCard()
        {
            InitializeComponent();
            // Child views inherit this FlowDirection unless they set their own.
            if (ApplicationProperties.Language == nameof(Language.ar))
                FlowDirection = FlowDirection.RightToLeft;
        }
        #endregion

        /// <summary>
        /// Runs on every scroll notification, so a single swipe can record the event several times.
        /// </summary>
        private void RatingCollection_Scrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            EventsHelper.TrackEvent("Rating_Scroll_HerizontalScroll");
        }
    }
}
