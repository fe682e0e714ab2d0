/*
 * Defines a StackLayout-based template whose constructor loads its compiled XAML, and which
 * exposes one bindable command so a bound view model can supply the handler for a pattern button
 * tap.
 */
using Prism.Commands;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.DataTemplates.DoctorProfileTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DoctorHospitalPatternTemplate : StackLayout
    {

        /// <summary>
        /// Defaults to null and binds two-way, so the template holds no command until a binding
        /// supplies one.
        /// </summary>
        public static readonly BindableProperty PatternBtnTappedCommandProperty =
                        BindableProperty.Create(nameof(PatternBtnTappedCommand), typeof(DelegateCommand<object>), typeof(DoctorHospitalPatternTemplate), null, BindingMode.TwoWay);

        public DelegateCommand<object> PatternBtnTappedCommand
        {
            get => (DelegateCommand<object>)GetValue(PatternBtnTappedCommandProperty);
            set => SetValue(PatternBtnTappedCommandProperty, value);
        }
        public DoctorHospitalPatternTemplate()
        {
            InitializeComponent();
        }
    }
}
