/*
 * A reusable StackLayout that exposes six string bindable properties for one lab result: title,
 * normality, minimum, maximum, result and unit. Each CLR property is a thin wrapper that reads and
 * writes its BindableProperty through GetValue and SetValue, so values travel through the
 * Xamarin.Forms property system rather than backing fields. The visual content comes from the
 * compiled XAML that the constructor loads.
 */
using CustomActions.Common.Translation;
using PHR_MVVM.Theme;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.DataTemplates.CardResultsDataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LabResultItemTemplate : StackLayout
    {
        /// <summary>
        /// The default placeholder text is returned until a binding or setter supplies a value, and
        /// this is the only property registered with a change callback.
        /// </summary>
        public static readonly BindableProperty LabResultItemTitleProperty =
            BindableProperty.Create(nameof(LabResultItemTitle), typeof(string), typeof(LabResultItemTemplate), "LabResultItemTemplate Title",
                BindingMode.OneWay, null, propertyChanged: LabResultItemTitlePropertyChanged);

        /// <summary>
        /// No binding mode is given here, so BindableProperty.Create falls back to OneWay, the same
        /// mode the title states explicitly.
        /// </summary>
        public static readonly BindableProperty LabResultItemNormalityProperty =
            BindableProperty.Create(nameof(LabResultItemNormality), typeof(string), typeof(LabResultItemTemplate), "LabResultItem Normality");

        public static readonly BindableProperty LabResultItemMinValueProperty =
            BindableProperty.Create(nameof(LabResultItemMinValue), typeof(string), typeof(LabResultItemTemplate), "LabResultItem MinValue");

        public static readonly BindableProperty LabResultItemMaxValueProperty =
            BindableProperty.Create(nameof(LabResultItemMaxValue), typeof(string), typeof(LabResultItemTemplate), "LabResultItem MaxValue");

        public static readonly BindableProperty LabResultItemResultProperty =
            BindableProperty.Create(nameof(LabResultItemResult), typeof(string), typeof(LabResultItemTemplate), "LabResultItem Result");

        public static readonly BindableProperty LabResultItemUnitProperty =
            BindableProperty.Create(nameof(LabResultItemUnit), typeof(string), typeof(LabResultItemTemplate), "LabResultItem Unit");

        static void LabResultItemTitlePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }

        public string LabResultItemTitle
        {
            // Writing through SetValue rather than a field lets bindings, styles and change
            // notification see the value, and setting an equal value again raises no change.
            set { SetValue(LabResultItemTitleProperty, value); }
            // The cast succeeds for a string or null, and when nothing was set GetValue returns
            // the default placeholder.
            get { return (string)GetValue(LabResultItemTitleProperty); }
        }

        public string LabResultItemNormality
        {
            set { SetValue(LabResultItemNormalityProperty, value); }
            get { return (string)GetValue(LabResultItemNormalityProperty); }
        }

        public string LabResultItemMinValue
        {
            set { SetValue(LabResultItemMinValueProperty, value); }
            get { return (string)GetValue(LabResultItemMinValueProperty); }
        }

        public string LabResultItemMaxValue
        {
            set { SetValue(LabResultItemMaxValueProperty, value); }
            get { return (string)GetValue(LabResultItemMaxValueProperty); }
        }

        public string LabResultItemResult
        {
            set { SetValue(LabResultItemResultProperty, value); }
            get { return (string)GetValue(LabResultItemResultProperty); }
        }

        public string LabResultItemUnit
        {
            set { SetValue(LabResultItemUnitProperty, value); }
            get { return (string)GetValue(LabResultItemUnitProperty); }
        }

        public LabResultItemTemplate()
        {
            // This must run before the control is used because it builds the child views declared
            // in the paired XAML, which XamlCompilation compiles at build time.
            InitializeComponent();
        }
    }
}
