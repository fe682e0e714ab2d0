/*
 * Page that routes the hardware back button to its view model's back command.
 */
using PHR_MVVM.ViewModels.Queue;
using PHR_MVVM.Views.Queue;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Queue
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MonitorQueue : ContentPage
    {
        public MonitorQueue()
        {
            InitializeComponent();
        }
        protected override bool OnBackButtonPressed()
        {
            ((MonitorQueueViewModel)BindingContext)?.BackCommand.Execute(null);
            // Returning true stops default back navigation, even when no view model is bound.
            return true;
        }
    }
}
