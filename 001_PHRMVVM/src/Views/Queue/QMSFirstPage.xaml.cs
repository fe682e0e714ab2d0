/*
 * Xamarin.Forms page whose content comes entirely from its XAML, compiled at build time; the
 * code-behind adds no behavior.
 */
using Prism.Navigation;

using PHR_MVVM.CustomComponents;
using PHR_MVVM.CustomComponents.ContentViews;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Queue
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QMSFirstPage : ContentPage
    {

        public QMSFirstPage()
        {
            // Builds the XAML-declared controls; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
