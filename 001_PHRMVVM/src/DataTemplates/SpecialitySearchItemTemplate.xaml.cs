/*
 * Builds a Grid-based search item view from compiled XAML and exposes the same pair of bindable
 * properties: a Prism command and an object parameter, both one-way and null by default. Taps
 * reaching its private handler are forwarded unchanged to DT_ItemTapped subscribers. The
 * constructor's InitializeComponent call creates the XAML-defined children, so it has to run
 * before the grid is used.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpecialitySearchItemTemplate : Grid
    {
        public static readonly BindableProperty DT_ItemCommandProperty =
        BindableProperty.Create(nameof(DT_ItemCommand), typeof(Prism.Commands.DelegateCommand<Object>), typeof(SpecialitySearchItemTemplate), default(Prism.Commands.DelegateCommand<Object>), BindingMode.OneWay);

        public Prism.Commands.DelegateCommand<object> DT_ItemCommand
        {
            set => SetValue(DT_ItemCommandProperty, value);
            get => (Prism.Commands.DelegateCommand<object>)GetValue(DT_ItemCommandProperty);
        }

        public static readonly BindableProperty DT_ItemCommandParameterProperty =
        BindableProperty.Create(nameof(DT_ItemCommandParameter), typeof(Object), typeof(SpecialitySearchItemTemplate), default(Object), BindingMode.OneWay);

        public object DT_ItemCommandParameter
        {
            set => SetValue(DT_ItemCommandParameterProperty, (Object)value);
            get => (Object)GetValue(DT_ItemCommandParameterProperty);
        }

        public event EventHandler DT_ItemTapped;

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // With no subscribers this does nothing. Otherwise listeners receive the original
            // sender and event arguments, so the sender is whatever raised the tap, not
            // necessarily this grid.
            DT_ItemTapped?.Invoke(sender, e);
        }

        public SpecialitySearchItemTemplate()
        {
            InitializeComponent();
        }
    }
}
