/*
 * A reusable placeholder layout, built from compiled XAML, that exposes an image file path, the
 * image height and width, and two message strings as bindable properties so a page can set or bind
 * them. Only the image path has a change callback here: each non-null new value is loaded from
 * file into the EmptyView_Image element that InitializeComponent creates. The size properties
 * default to 250 and the messages default to null. This code-behind only stores those four values
 * and does not read them itself.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.EmptyViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmptyView : StackLayout
    {
        /// <summary>
        /// The default is an empty string with one-way binding. The callback runs when the stored
        /// value changes, so the default on its own does not assign an image source.
        /// </summary>
        public static BindableProperty EmptyViewImageProperty = BindableProperty.Create(propertyName: nameof(EmptyViewImage),
                                                                      returnType: typeof(string),
                                                                      declaringType: typeof(EmptyView),
                                                                      defaultValue: "",
                                                                      defaultBindingMode: BindingMode.OneWay,
                                                                      propertyChanged: EmptyViewImagePropertyChanged);

        public string EmptyViewImage
        {
            // Converts any stored object to text and maps a stored null to an empty string, so
            // callers never get null even after EmptyViewImage has been set to null.
            get => this.GetValue(EmptyViewImageProperty) != null ? this.GetValue(EmptyViewImageProperty).ToString() : string.Empty;
            set => SetValue(EmptyViewImageProperty, value);
        }

        static void EmptyViewImagePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null new value is ignored and the previously loaded image stays in place. For
            // example, setting a path and then null keeps the first image showing while the getter
            // reports an empty string.
            if (newValue != null)
                ((EmptyView)bindable).EmptyView_Image.Source = ImageSource.FromFile(newValue.ToString());
        }
        //---------------------------------------------------------
        public static readonly BindableProperty EmptyViewImageHeightProperty = BindableProperty.Create(propertyName: nameof(EmptyViewImageHeight),
                                                                      returnType: typeof(int),
                                                                      declaringType: typeof(EmptyView),
                                                                      defaultValue: 250,
                                                                      defaultBindingMode: BindingMode.OneWay);


        public int EmptyViewImageHeight
        {
            // The unboxing cast relies on the property being declared as int. Height and width
            // both default to 250 and have no change callback here.
            get => (int)GetValue(EmptyViewImageHeightProperty);
            set => SetValue(EmptyViewImageHeightProperty, value);
        }

        //----------------------------------------------------------
        public static readonly BindableProperty EmptyViewImageWidthProperty = BindableProperty.Create(propertyName: nameof(EmptyViewImageWidth),
                                                                      returnType: typeof(int),
                                                                      declaringType: typeof(EmptyView),
                                                                      defaultValue: 250,
                                                                      defaultBindingMode: BindingMode.OneWay);


        public int EmptyViewImageWidth
        {
            get => (int)GetValue(EmptyViewImageWidthProperty);
            set => SetValue(EmptyViewImageWidthProperty, value);
        }
        //---------------------------------------------------------
        public static readonly BindableProperty EmptyViewMainMsgProperty = BindableProperty.Create(propertyName: nameof(EmptyViewMainMsg),
                                                                      returnType: typeof(string),
                                                                      declaringType: typeof(EmptyView),
                                                                      defaultValue: null,
                                                                      defaultBindingMode: BindingMode.OneWay);


        public string EmptyViewMainMsg
        {
            // Unlike the image path, the messages default to null rather than an empty string, so
            // this getter can return null when nothing has been set.
            get => (string)GetValue(EmptyViewMainMsgProperty);
            set => SetValue(EmptyViewMainMsgProperty, value);
        }


        //---
        public static readonly BindableProperty EmptyViewSecondMsgProperty = BindableProperty.Create(propertyName: nameof(EmptyViewSecondMsg),
                                                                      returnType: typeof(string),
                                                                      declaringType: typeof(EmptyView),
                                                                      defaultValue: null,
                                                                      defaultBindingMode: BindingMode.OneWay);

        public string EmptyViewSecondMsg
        {
            get => (string)GetValue(EmptyViewSecondMsgProperty);
            set => SetValue(EmptyViewSecondMsgProperty, value);
        }
        public EmptyView()
        {
            // This creates EmptyView_Image, which the image-path callback dereferences whenever
            // the path changes to a non-null value.
            InitializeComponent();
        }
    }
}
