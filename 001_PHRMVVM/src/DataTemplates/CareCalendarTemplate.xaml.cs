/*
 * A StackLayout template that exposes a bindable command property, so a binding can hand it a
 * command from outside.
 */
using Prism.Commands;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
 public partial class CareCalendarTemplate:StackLayout
    {
        /// <summary>
        /// The default is null, so DT_ItemCommand reads null until a binding or setter supplies a
        /// command.
        /// </summary>
        public static readonly BindableProperty DT_ItemCommandProperty =
        BindableProperty.Create(
            propertyName: "DT_ItemCommand", returnType: typeof(DelegateCommand<object>), declaringType: typeof(CareCalendarTemplate), defaultValue: default(DelegateCommand<object>));
        public DelegateCommand<object> DT_ItemCommand
        {
            get { return (DelegateCommand<object>)GetValue(DT_ItemCommandProperty); }
            set { SetValue(DT_ItemCommandProperty, value); }
        }
        public CareCalendarTemplate()
        {
            // Loads the compiled XAML layout, which builds the child views.
            InitializeComponent();
        }
    }
}
