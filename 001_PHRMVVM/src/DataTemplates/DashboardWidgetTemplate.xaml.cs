/*
 * Holds the bindable inputs of a dashboard widget view: background and text colours, image, text,
 * close-button visibility and a close command. Each public property reads and writes its value
 * through a static BindableProperty, so XAML bindings and code share one store. A tap handler
 * hides the whole widget by turning off its root element.
 */
using Prism.Commands;
using PHR_MVVM.Theme;
using PHR_MVVM.Models;
using System;
using Xamarin.Forms;
using System.Runtime.CompilerServices;

namespace PHR_MVVM.DataTemplates
{
    public partial class DashboardWidgetTemplate : StackLayout
    {
        public DashboardWidgetTemplate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Defaults come from the theme singleton XConfig.Instasnce and are read once, when the
        /// type is initialised, so later changes to that instance do not alter this default.
        /// </summary>
        public static readonly BindableProperty WidgetBackgroundColorProperty =
           BindableProperty.Create(nameof(WidgetBackgroundColor), typeof(Color), typeof(DashboardWidgetTemplate), XConfig.Instasnce.App_White, BindingMode.TwoWay);

        public static readonly BindableProperty CloseIsVisibleProperty =
                BindableProperty.Create(nameof(CloseIsVisible), typeof(bool), typeof(DashboardWidgetTemplate), false, BindingMode.TwoWay);

        public static readonly BindableProperty WidgetImageProperty =
            BindableProperty.Create(nameof(WidgetImage), typeof(string), typeof(DashboardWidgetTemplate), null, BindingMode.TwoWay);

        public static readonly BindableProperty WidgetTextProperty =
            BindableProperty.Create(nameof(WidgetText), typeof(string), typeof(DashboardWidgetTemplate), null, BindingMode.TwoWay);

        public static readonly BindableProperty WidgetTextColorProperty =
           BindableProperty.Create(nameof(WidgetTextColor), typeof(Color), typeof(DashboardWidgetTemplate), XConfig.Instasnce.App_DashBoard_Black, BindingMode.TwoWay);
        /// <summary>
        /// Unlike the other properties this one is OneWay, so the command flows only from the
        /// source into the view.
        /// </summary>
        public static readonly BindableProperty CloseWidgetCommandProperty = 
            BindableProperty.Create(nameof(CloseWidgetCommand), typeof(DelegateCommand), typeof(DashboardWidgetTemplate), default(DelegateCommand), BindingMode.OneWay);

        public DelegateCommand CloseWidgetCommand
        {
            get => (DelegateCommand)GetValue(CloseWidgetCommandProperty);
            set => SetValue(CloseWidgetCommandProperty, value);
        }

        public Color WidgetTextColor
        {
            get => (Color)GetValue(WidgetTextColorProperty);
            set => SetValue(WidgetTextColorProperty, value);
        }

        public string WidgetText
        {
            get => (string)GetValue(WidgetTextProperty);
            set => SetValue(WidgetTextProperty, value);
        }

        public string WidgetImage
        {
            get => (string)GetValue(WidgetImageProperty);
            set => SetValue(WidgetImageProperty, value);
        }

        public bool CloseIsVisible
        {
            get => (bool)GetValue(CloseIsVisibleProperty);
            set => SetValue(CloseIsVisibleProperty, value);
        }

        public Color WidgetBackgroundColor
        {
            get => (Color)GetValue(WidgetBackgroundColorProperty);
            set => SetValue(WidgetBackgroundColorProperty, value);
        }

        /// <summary>
        /// Sets the root element invisible directly rather than through CloseWidgetCommand, and
        /// nothing in this class makes it visible again.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            RootPage.IsVisible = false;
        }
    }
}
