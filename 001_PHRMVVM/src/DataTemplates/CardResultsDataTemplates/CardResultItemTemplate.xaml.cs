/*
 * A Frame-based view that shows a card result's title and value, exposed as bindable properties so
 * a page or item template can bind them. Each CLR property reads and writes through its static
 * BindableProperty field, which holds the default and binding mode.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.DataTemplates.CardResultsDataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardResultItemTemplate : Frame
    {
        public CardResultItemTemplate()
        {
            // Loads the XAML-defined layout, which is compiled ahead of time because of the class
            // attribute.
            InitializeComponent();
        }

        #region Bindable Properties
        public string CardResultItemTitle
        {
            get { return (string)GetValue(CardResultItemTitleProperty); }
            set { SetValue(CardResultItemTitleProperty, value); }
        }

        public string CardResultItemValue
        {
            get { return (string)GetValue(CardResultItemValueProperty); }
            set { SetValue(CardResultItemValueProperty, value); }
        }

        /// <summary>
        /// Defaults to one-way, so only source changes flow into the view.
        /// </summary>
        public static readonly BindableProperty CardResultItemTitleProperty =
            BindableProperty.Create(
                propertyName: "CardResultItemTitle",
                returnType: typeof(string),
                declaringType: typeof(CardResultItemTemplate),
                defaultValue: string.Empty,
                defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Defaults to two-way, so a new value set on this property is written back to the bound
        /// source.
        /// </summary>
        public static readonly BindableProperty CardResultItemValueProperty =
            BindableProperty.Create(
                propertyName: "CardResultItemValue",
                returnType: typeof(string),
                declaringType: typeof(CardResultItemTemplate),
                defaultValue: string.Empty,
                defaultBindingMode: BindingMode.TwoWay);
        #endregion
    }
}
