/*
 * Code-behind for the risk assessment result page. The constructor builds the item templates for
 * the general advice list, the recommended doctors list (through a DoctorCardTemplateLoader rooted
 * at this page) and the sections list. The view model is cached whenever the binding context
 * changes. The back button closes the risk sheet first and otherwise hands off to the view model's
 * back command. The scroll handlers only log analytics events.
 */
using PHR_MVVM.CustomComponents;
using PHR_MVVM.Helpers;
using PHR_MVVM.ViewModels.RiskAssessment;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.RiskAssessment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResultOfAssessmentPage : ContentPage
    {
        /// <summary>
        /// Set in OnBindingContextChanged and null until then, which is why the back handler calls
        /// the command through a null-conditional.
        /// </summary>
        ResultOfAssessmentPageViewModel vm;
        public ResultOfAssessmentPage()
        {
            InitializeComponent();
            GeneralAdviceList.ItemTemplate = new DataTemplate(CreateAdviceItemView);
            BindableLayout.SetItemTemplate(RecommendedDoctorsList, new DataTemplate(new DoctorCardTemplateLoader { root = this }.LoadDataTemplate));
            BindableLayout.SetItemTemplate(SectionsList, new DataTemplate(CreateSectionItem));
        }

        async void OpenRiskSheet(object sender, EventArgs e)
        {
            await RiskAssessmentSheet.OpenSheet();
        }

        protected override void OnBindingContextChanged()
        {
            // The direct cast throws if the context is another type, while a null context leaves
            // vm null.
            vm = (ResultOfAssessmentPageViewModel)BindingContext;
            base.OnBindingContextChanged();
        }

        protected override bool OnBackButtonPressed()
        {
            // While the sheet is open, a back press only closes it and the page stays.
            if (RiskAssessmentSheet != null && RiskAssessmentSheet.IsOpen)
            {
                RiskAssessmentSheet.CloseSheet();
            }
            else
            {
                EventsHelper.TrackEvent("ResultScreen_BackSoftKey_Clicked");
                vm?.BackCommand.Execute(null);
            }

            // Returning true always consumes the hardware back press, so leaving the page goes
            // only through BackCommand.
            return true;
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            EventsHelper.TrackEvent("ResultScreen_Scroll_VScroll");
        }

        private void RecommendedDoctors_HorizontalScroll(object sender, ScrolledEventArgs e)
        {
            EventsHelper.TrackEvent("RecommendedDoctors_Scroll_HScroll");
        }

        private void GeneralAdvice_ScrollHorizontal(object sender, ItemsViewScrolledEventArgs e)
        {
            EventsHelper.TrackEvent("GeneralAdvice_Scroll_HScroll");
        }

        private void Specialities_HorizontalClicked(object sender, ItemsViewScrolledEventArgs e)
        {
            EventsHelper.TrackEvent("StartNewAssessment_Scroll_HScroll");
        }
    }
}
