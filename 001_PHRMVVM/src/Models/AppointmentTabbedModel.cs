/*
 * Describes one tab of an appointments tab view: its title, icon, empty-view message and the
 * reservations it lists. Only BindingList raises change notifications, so assigning a new list
 * refreshes the bound tab, while title or icon changes after binding do not show.
 */
using Neemacademy.CustomControls.Xam.Plugin.TabView;
using PHR_MVVM.Models.Reservation;
using System.Collections.ObjectModel;
using Xam.Plugin.TabView;
using Xamarin.Forms;

namespace PHR_MVVM.Models
{
    public class AppointmentTabbedModel : ObservableBase, ITabViewControlTabItem
    {
        private ObservableCollection<UserReservationUIModel> _BindingList;
        public string EmptyViewMainMsg { get; set; }
        public string TabViewControlTabItemTitle { get; set; }
        public ImageSource TabViewControlTabItemIconSource { get; set; }

        public ObservableCollection<UserReservationUIModel> BindingList
        {
            get => _BindingList;
            set
            {
                SetProperty(ref _BindingList, value);
            }
        }

        /// <summary>
        /// Required by ITabViewControlTabItem; it does nothing when the tab gains focus.
        /// </summary>
        public void TabViewControlTabItemFocus()
        {
        }
    }
}
