/*
 * Tab item for the tab view control. It carries a title, an icon, empty-view text with an image,
 * and a list of specialities. Only BindingList notifies through SetProperty, and replacing that
 * list is what bindings see.
 */
namespace PHR_MVVM.Models
{
    using System.Collections.ObjectModel;
    using Neemacademy.CustomControls.Xam.Plugin.TabView;
    using PHR_MVVM.Models.Booking;
    using Xam.Plugin.TabView;
    using Xamarin.Forms;

    public class TabbedButtonModel : ObservableBase, ITabViewControlTabItem
    {
        private ObservableCollection<SpecialityUIModel> _BindingList;

        public bool IsCurrent { get; set; }

        public string EmptyViewMainMsg { get; set; }

        public string EmptyViewImage { get; set; }

        public bool IsNew { get; set; }

        public string TabViewControlTabItemTitle { get; set; }
        
        public ImageSource TabViewControlTabItemIconSource { get; set; }

        public ObservableCollection<SpecialityUIModel> BindingList
        {
            get => _BindingList;

            set => SetProperty(ref _BindingList, value);
        }

        #region Events

        /// <summary>
        /// Empty body, so calling it has no effect on this model.
        /// </summary>
        public void TabViewControlTabItemFocus()
        {
        }

        #endregion
    }
}
