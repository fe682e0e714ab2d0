/*
 * Registers the card's pull command as a bindable property, so bindings can supply a Prism
 * command.
 */
using Prism.Commands;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents
{
    public partial class QueueAppointmentCard : ContentView
    {
        /// <summary>
        /// Defaults to null; TwoWay lets values set on the control flow back to the source.
        /// </summary>
        public static readonly BindableProperty PullCommandProperty =
      BindableProperty.Create("PullCommand",
      typeof(DelegateCommand<object>),
      typeof(QueueAppointmentCard),
      default(DelegateCommand<object>),
        BindingMode.TwoWay);
    }
}
