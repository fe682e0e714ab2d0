/*
 * A reusable view that exposes four bindable properties so a page or view model can set or bind
 * them: a left image, a selected text value, a right icon given as a string, and an arrow
 * visibility flag. Each CLR property reads and writes through its BindableProperty, so bindings,
 * styles and direct assignments all share one stored value. The constructor builds the layout from
 * compiled XAML.
 */
#pragma warning disable XFO003
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using PHR_MVVM.Theme;

namespace PHR_MVVM.CustomComponents.ContentViews
{
        [XamlCompilation(XamlCompilationOptions.Compile)]
        public partial class SelectedEntryWithTwoIcons : ContentView
    {
        /// <summary>
        /// Defaults to null, so no left image is set until one is assigned; TwoWay makes bindings
        /// on this property push changes back to their source by default.
        /// </summary>
        public static readonly BindableProperty LeftIconProperty =    BindableProperty.Create( "LeftIcon",  typeof(ImageSource),
                                                                                                    typeof(SelectedEntryWithTwoIcons),
                                                                                                        null, BindingMode.TwoWay);
        /// <summary>
        /// Starts as an empty string rather than null, so reading SelectedValue before anything is
        /// set returns "".
        /// </summary>
        public static readonly BindableProperty SelectedValueProperty = BindableProperty.Create("SelectedValue",  typeof(string),
                                                                                                    typeof(SelectedEntryWithTwoIcons),
                                                                                                        string.Empty, BindingMode.TwoWay);
        public static readonly BindableProperty RightIconProperty =   BindableProperty.Create( "RightIcon",  typeof(string),
                                                                                                    typeof(SelectedEntryWithTwoIcons),
                                                                                                        string.Empty, BindingMode.TwoWay);
        /// <summary>
        /// Defaults to true, so the arrow flag stays on unless a consumer sets it to false.
        /// </summary>
        public static readonly BindableProperty IsArrowVisibleProperty = BindableProperty.Create( "IsArrowVisible",  typeof(bool), 
                                                                                                    typeof(SelectedEntryWithTwoIcons),
                                                                                                        true, BindingMode.TwoWay);
        public  ImageSource LeftIcon
        {
            get { return (ImageSource)GetValue(LeftIconProperty); }
            set { SetValue(LeftIconProperty, value); }
        }
        public string SelectedValue
        {
            get { return (string)GetValue(SelectedValueProperty); }
            set { SetValue(SelectedValueProperty, value); }

        }
        public string RightIcon
        {
            get { return (string)GetValue(RightIconProperty); }
            set { SetValue(RightIconProperty, value); }
        }


        public bool IsArrowVisible
        {
            get { return (bool)GetValue(IsArrowVisibleProperty); }
            set { SetValue(IsArrowVisibleProperty, value); }
        }



        public SelectedEntryWithTwoIcons()
        {
            // Loads the compiled XAML layout; its child elements do not exist until this call
            // returns.
            InitializeComponent();
        }
    }
}
