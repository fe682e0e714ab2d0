/*
 * Stack layout loaded from compiled XAML, exposing one bindable Prism command that a hosting view
 * can bind into each item it renders.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AllergiesChronicItemTemplate : StackLayout
	{
		/// <summary>
		/// One-way with a null default, so the command only flows from the binding source into the
		/// template.
		/// </summary>
		public static readonly BindableProperty DT_ItemCommandProperty =
            BindableProperty.Create(nameof(DT_ItemCommand), typeof(Prism.Commands.DelegateCommand<object>), typeof(AllergiesChronicItemTemplate), null, BindingMode.OneWay);

        public Prism.Commands.DelegateCommand<object> DT_ItemCommand
        {
            // Returns null until a command is bound.
            get { return (Prism.Commands.DelegateCommand<object>)GetValue(AllergiesChronicItemTemplate.DT_ItemCommandProperty); }
            set { SetValue(AllergiesChronicItemTemplate.DT_ItemCommandProperty, value); }
        }

        public AllergiesChronicItemTemplate ()
		{
			InitializeComponent ();
		}
    }
}
