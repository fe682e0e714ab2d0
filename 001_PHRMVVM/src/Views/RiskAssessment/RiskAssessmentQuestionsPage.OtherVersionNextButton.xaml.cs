/*
 * Risk-assessment questions page whose binding context is the shared App.ViewModel. It is assigned
 * before InitializeComponent so the XAML bindings resolve against that instance.
 */
using PHR_MVVM.CustomerEventArgs;
using PHR_MVVM.Models.Control;
using PHR_MVVM.Models.Entity;
using PHR_MVVM.Utils;
using Syncfusion.XForms.Carousel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.RiskAssessment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RiskAssessmentQuestionsPage : ContentPage
    {
       
       
        public RiskAssessmentQuestionsPage()
        {
            this.BindingContext = App.ViewModel;
            InitializeComponent();
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
        }

      
    }
}
