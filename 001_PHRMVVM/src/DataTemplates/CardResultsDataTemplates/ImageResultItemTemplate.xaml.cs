/*
 * Reusable view for one image result that passes taps from its XAML gesture recognizer on as an
 * event, and exposes a two-way bindable command property that parent pages can set.
 */
using Prism.Commands;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.DataTemplates.CardResultsDataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageResultItemTemplate : ContentView
    {
        public event EventHandler ImageResultItemTappedEvent;
        public DelegateCommand<object> ImageResultItemTappedCommand
        {
            get { return (DelegateCommand<object>)GetValue(ImageResultItemTappedCommandProperty); }
            set { SetValue(ImageResultItemTappedCommandProperty, value); }
        }
        public static BindableProperty ImageResultItemTappedCommandProperty = BindableProperty.Create("ImageResultItemTappedCommand", typeof(DelegateCommand<object>), typeof(ImageResultItemTemplate), null, BindingMode.TwoWay, null);
        public ImageResultItemTemplate()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Wired up in the XAML, this re-raises the tap with this view, not the recognizer, as
        /// sender, and does nothing when no handler is attached.
        /// </summary>
        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            ImageResultItemTappedEvent?.Invoke(this, e);
        }
    }
}
