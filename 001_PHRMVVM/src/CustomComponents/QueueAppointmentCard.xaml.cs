/*
 * Card view that lays itself out right-to-left for Arabic and exposes a PullCommand whose value is
 * kept in the view's property store.
 */
using Xamarin.Forms;
using ImageCircle.Forms.Plugin.Abstractions;
using CustomActions.Common.Cache;
using Newtonsoft.Json;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Xamarin.Forms.Shapes;
using FFImageLoading.Forms;
using System.Net.Http;
using Prism.Commands;

namespace PHR_MVVM.CustomComponents {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueueAppointmentCard : ContentView {
        public QueueAppointmentCard() {
            InitializeComponent();

            // Checked only once, in the constructor, so changing the language later does not flip
            // a card that already exists.
            if (ApplicationProperties.Language == "ar") {
                FlowDirection = FlowDirection.RightToLeft;
            }
        }
        /// <summary>
        /// Reads and writes go through GetValue and SetValue, so a value set by a binding is the
        /// one this getter returns.
        /// </summary>
        public DelegateCommand<object> PullCommand {
            get => (DelegateCommand<object>) GetValue(PullCommandProperty);
            set {
                SetValue(PullCommandProperty, value);
            }
        }
    }
}
