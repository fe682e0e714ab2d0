/*
 * Code-behind for a Grid-based profile section. Its one behaviour is a tap handler: when a wrapper
 * grid is tapped, focus moves into the inner input of the XPicker that the grid holds.
 */
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.CustomComponents;
using PHR_MVVM.Helpers;
using PHR_MVVM.Theme;
using PHR_MVVM.ViewModels;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LifeStyleContentView : Grid
    {
        public LifeStyleContentView()
        {
            InitializeComponent();
        }

        private void PickerItemTapped(object sender, EventArgs e)
        {
            if (sender == null)
                return;

            // If the sender is not a Grid, picker is null, so the check below returns early.
            var picker = sender as Grid;

            if (picker?.Children == null || picker?.Children?.Count < 1) return;

            (picker?.Children[1] as XPicker)?._InnerInput?.Focus();
        }
    }
}
