/*
 * Adds a bindable DT_ItemCommand to CareCalendarTemplate that holds a Prism
 * DelegateCommand<object> in the BindableProperty store.
 */
using Prism.Commands;
using PHR_MVVM.Models;
using Xamarin.Forms;

namespace PHR_MVVM.DataTemplates
{
   public partial class CareCalendarTemplate : StackLayout
    {
        public DelegateCommand<object> DT_ItemCommand
        {
            get { return (DelegateCommand<object>)GetValue(DT_ItemCommandProperty); }
            set { SetValue(DT_ItemCommandProperty, value); }
        }

        /// <summary>
        /// TwoWay mode lets a command set on the view flow back to the source; unset, it is null.
        /// </summary>
        public static readonly BindableProperty DT_ItemCommandProperty =
            BindableProperty.Create(nameof(DT_ItemCommand), typeof(DelegateCommand<object>), typeof(CareCalendarTemplate), default, BindingMode.TwoWay);
    }
}
