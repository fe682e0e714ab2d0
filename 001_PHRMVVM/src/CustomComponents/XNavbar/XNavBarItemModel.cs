/*
 * Holds one nav bar item's icon, parameterless click command, badge flag and enabled flag as plain
 * settable properties.
 */
using Prism.Commands;
using PHR_MVVM.Models;

namespace PHR_MVVM.CustomComponents.XNavBar
{
    public class XNavBarItemModel : BaseModel
    {
        public string XNavBarItem_Icon { get; set; }
        public DelegateCommand XNavBarItem_ClickCommand { get; set; }
        public bool XNavBarItem_ShowBadge { get; set; }
        public bool XNavBarItem_IsEnabled { get; set; }
    }
}
