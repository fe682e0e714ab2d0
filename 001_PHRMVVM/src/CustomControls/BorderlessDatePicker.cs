/*
 * Date picker that adds four bindable properties, all one-way: placeholder text (default empty),
 * placeholder color (default LightGray), a placeholder visibility flag (default true) and a
 * SelectWithDone flag (default false). The class only stores these values and nothing in it reads
 * them, so their effect depends on whatever code renders or handles the control.
 */
using Xamarin.Forms;

namespace PHR_MVVM.CustomControls
{
    public class BorderlessDatePicker : DatePicker
    {
        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(BorderlessDatePicker), string.Empty, BindingMode.OneWay);

        public static readonly BindableProperty PlaceholderColorProperty =
            BindableProperty.Create(nameof(PlaceholderColor), typeof(Color), typeof(BorderlessDatePicker), Color.LightGray, BindingMode.OneWay);

        public static readonly BindableProperty PlaceholderVisibiltyProperty =
            BindableProperty.Create(nameof(PlaceholderVisibilty), typeof(bool), typeof(BorderlessDatePicker), true, BindingMode.OneWay);

        public static readonly BindableProperty SelectWithDoneProperty =
            BindableProperty.Create(nameof(SelectWithDone), typeof(bool), typeof(BorderlessDatePicker), false, BindingMode.OneWay);

        /// <summary>
        /// Each wrapper reads and writes through its BindableProperty, so bindings and styles see
        /// the same value as code that sets the property.
        /// </summary>
        public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
        public Color PlaceholderColor { get => (Color)GetValue(PlaceholderColorProperty); set => SetValue(PlaceholderColorProperty, value); }
        public bool PlaceholderVisibilty { get => (bool)GetValue(PlaceholderVisibiltyProperty); set => SetValue(PlaceholderVisibiltyProperty, value); }
        public bool SelectWithDone { get => (bool)GetValue(SelectWithDoneProperty); set => SetValue(SelectWithDoneProperty, value); }
    }
}
