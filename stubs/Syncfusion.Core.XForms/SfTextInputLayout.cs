// Stands in for Syncfusion's SfTextInputLayout: a ContentView that shows its input view; the border settings are only held.
using Xamarin.Forms;

namespace Syncfusion.XForms.TextInputLayout
{
    public enum ContainerType
    {
        Filled,
        Outlined,
        None
    }

    [ContentProperty(nameof(InputView))]
    public class SfTextInputLayout : ContentView
    {
        public static readonly BindableProperty InputViewProperty =
            BindableProperty.Create(nameof(InputView), typeof(View), typeof(SfTextInputLayout),
                propertyChanged: (b, o, n) => ((SfTextInputLayout)b).Content = (View)n);

        public static readonly BindableProperty ContainerTypeProperty =
            BindableProperty.Create(nameof(ContainerType), typeof(ContainerType), typeof(SfTextInputLayout), ContainerType.Filled);

        /// <summary>
        /// The toggle is only stored here, so a password entry gets no show/hide button, whereas
        /// Syncfusion's layout adds one when this is true.
        /// </summary>
        public static readonly BindableProperty EnablePasswordVisibilityToggleProperty =
            BindableProperty.Create(nameof(EnablePasswordVisibilityToggle), typeof(bool), typeof(SfTextInputLayout), false);

        public static readonly BindableProperty FocusedStrokeWidthProperty =
            BindableProperty.Create(nameof(FocusedStrokeWidth), typeof(double), typeof(SfTextInputLayout), 2d);

        public static readonly BindableProperty UnfocusedStrokeWidthProperty =
            BindableProperty.Create(nameof(UnfocusedStrokeWidth), typeof(double), typeof(SfTextInputLayout), 1d);

        /// <summary>
        /// HasError is only stored, so nothing on screen changes when it is true, unlike
        /// Syncfusion's layout, which draws an error state.
        /// </summary>
        public static readonly BindableProperty HasErrorProperty =
            BindableProperty.Create(nameof(HasError), typeof(bool), typeof(SfTextInputLayout), false);

        public static readonly BindableProperty InputViewPaddingProperty =
            BindableProperty.Create(nameof(InputViewPadding), typeof(Thickness), typeof(SfTextInputLayout), default(Thickness));

        public static readonly BindableProperty UnfocusedColorProperty =
            BindableProperty.Create(nameof(UnfocusedColor), typeof(Color), typeof(SfTextInputLayout), Color.Default);

        public View InputView
        {
            get => (View)GetValue(InputViewProperty);
            set => SetValue(InputViewProperty, value);
        }

        public ContainerType ContainerType
        {
            get => (ContainerType)GetValue(ContainerTypeProperty);
            set => SetValue(ContainerTypeProperty, value);
        }

        public bool EnablePasswordVisibilityToggle
        {
            get => (bool)GetValue(EnablePasswordVisibilityToggleProperty);
            set => SetValue(EnablePasswordVisibilityToggleProperty, value);
        }

        public double FocusedStrokeWidth
        {
            get => (double)GetValue(FocusedStrokeWidthProperty);
            set => SetValue(FocusedStrokeWidthProperty, value);
        }

        public double UnfocusedStrokeWidth
        {
            get => (double)GetValue(UnfocusedStrokeWidthProperty);
            set => SetValue(UnfocusedStrokeWidthProperty, value);
        }

        public bool HasError
        {
            get => (bool)GetValue(HasErrorProperty);
            set => SetValue(HasErrorProperty, value);
        }

        public Thickness InputViewPadding
        {
            get => (Thickness)GetValue(InputViewPaddingProperty);
            set => SetValue(InputViewPaddingProperty, value);
        }

        public Color UnfocusedColor
        {
            get => (Color)GetValue(UnfocusedColorProperty);
            set => SetValue(UnfocusedColorProperty, value);
        }
    }
}
