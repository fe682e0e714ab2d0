/*
 * Lays out a wizard step indicator as a single-row Grid. Each time ItemsSource is replaced, every
 * child is removed and one XItemTemplate per XWizardItemModel is added in its own column. Each
 * step is marked Done, Current or Disabled by comparing its position with ActiveIndex at that
 * moment, so ActiveIndex should be set before ItemsSource. Errors during a rebuild appear as an
 * alert on the main page instead of propagating.
 */
using PHR_MVVM.CustomComponents.XNavbar;
using PHR_MVVM.ViewModels;
using System;
using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;

namespace PHR_MVVM.CustomComponents.XWizard
{
    public class XWizard : Grid
    {
        #region Properties
        public static BindableProperty ItemsSourceProperty =
        BindableProperty.Create(
                  propertyName: "ItemsSource",
                  returnType: typeof(IEnumerable),
                  declaringType: typeof(XWizard),
                  defaultValue: new List<object>(),
                  defaultBindingMode: BindingMode.TwoWay,
                  propertyChanged: ItemsSourceChanged);
        public IEnumerable ItemsSource
        {
            get
            {
                return (IEnumerable)GetValue(ItemsSourceProperty);
            }
            set
            {
                SetValue(ItemsSourceProperty, value);
            }
        }
        /// <summary>
        /// Rebuilds the whole wizard from the new value. It must be an ICollection of
        /// XWizardItemModel; any other collection or element type throws inside the try and shows
        /// an alert, keeping only the children added before the failure.
        /// </summary>
        private static void ItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                XWizard _XWizard = (XWizard)bindable;
                ICollection list = (ICollection)newValue;
                int index = 0;
                //get current index
                var currentStep = _XWizard.ActiveIndex;

                //clear current children
                _XWizard.Children.Clear();

                //exit if is null
                if (list == null)
                {
                    return;
                }

                //re-create wizared step
                foreach (XWizardItemModel item in list)
                {
                    // state : done, current or disabled
                    if (index < currentStep)
                    {
                        item.XWizar_StepState = "Done";
                    }
                    else if (index == currentStep)
                    {
                        item.XWizar_StepState = "Current";
                    }
                    else
                    {
                        item.XWizar_StepState = "Disabled";
                    }
                    //set item bind
                    XItemTemplate wizadItem = new XItemTemplate(item);
                    //add item to the grid
                    _XWizard.Children.Add(wizadItem, index, 0);
                    index++;
                }
            }
            catch (Exception ex)
            {
                Xamarin.Forms.Application.Current.MainPage.DisplayAlert("error", ex.Message, "cancle");
            }
        }
        /// <summary>
        /// Zero by default, which marks the first step Current when the items are built.
        /// </summary>
        public static BindableProperty ActiveIndexProperty =
        BindableProperty.Create(
                  propertyName: "ActiveIndex",
                  returnType: typeof(int),
                  declaringType: typeof(XWizard),
                  defaultValue: 0,
                  defaultBindingMode: BindingMode.TwoWay,
                  propertyChanged: ActiveIndexChanged);
        public int ActiveIndex
        {
            get
            {
                return (int)GetValue(ActiveIndexProperty);
            }
            set
            {
                SetValue(ActiveIndexProperty, value);
            }
        }
        private static void ActiveIndexChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                XWizard _XWizard = (XWizard)bindable;
                var children = _XWizard.Children;
            }
            catch (Exception ex)
            {
                Xamarin.Forms.Application.Current.MainPage.DisplayAlert("error", ex.Message, "cancle");
            }
        }

        #endregion
    }
}
