/*
 * Builds a StackLayout-based item view from compiled XAML and exposes a Prism command and a
 * command parameter as one-way bindable properties, both null until bound or set. Its private tap
 * handler re-raises each tap through the public DT_ItemTapped event. InitializeComponent must run
 * in the constructor so the XAML-defined children exist before the view is shown.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpecialityItemTemplate : StackLayout
    {
        public static readonly BindableProperty DT_ItemCommandProperty =
        BindableProperty.Create(nameof(DT_ItemCommand), typeof(Prism.Commands.DelegateCommand<Object>), typeof(SpecialityItemTemplate), default(Prism.Commands.DelegateCommand<Object>), BindingMode.OneWay);

        public Prism.Commands.DelegateCommand<object> DT_ItemCommand
        {
            set => SetValue(DT_ItemCommandProperty, value);
            get => (Prism.Commands.DelegateCommand<object>)GetValue(DT_ItemCommandProperty);
        }

        public static readonly BindableProperty DT_ItemCommandParameterProperty =
        BindableProperty.Create(nameof(DT_ItemCommandParameter), typeof(Object), typeof(SpecialityItemTemplate), default(Object), BindingMode.OneWay);

        public object DT_ItemCommandParameter
        {
            set => SetValue(DT_ItemCommandParameterProperty, (Object)value);
            get => (Object)GetValue(DT_ItemCommandParameterProperty);
        }

        public event EventHandler DT_ItemTapped;

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The null-conditional invoke turns a tap with no subscribers into a no-op, and
            // subscribers get the handler's own sender and arguments, not this view.
            DT_ItemTapped?.Invoke(sender, e);
        }

        public SpecialityItemTemplate()
        {
            InitializeComponent();
        }
    }
}
