/*
 * Builds the risk assessment questions page: after loading its XAML and setting the background, it
 * wraps the carousel's XAML item template so each item grid it creates also gets a question view
 * in row 1.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PHR_MVVM.ViewModels.RiskAssessment;
using PHR_MVVM.Models.RiskAssessment;
using Syncfusion.SfCarousel.XForms;
using Button = Xamarin.Forms.Button;
using Syncfusion.XForms.TabView;

namespace PHR_MVVM.Views.RiskAssessment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RiskAssessmentQuestionsPage : ContentPage
    {
        public RiskAssessmentQuestionsPage()
        {
            InitializeComponent();
            BackgroundColor = (Color)Application.Current.Resources["BackGroundColor"];
            // The question (its badge, text, note and answers) fills the middle row of each
            // carousel item.
            var itemTemplate = QuestionCarousel.ItemTemplate;
            // The original template is captured first because the new one calls it, and reading
            // QuestionCarousel.ItemTemplate inside the lambda would return the wrapper itself.
            QuestionCarousel.ItemTemplate = new DataTemplate(() =>
            {
                // This cast requires the XAML template's root to be a Grid.
                var item = (Grid)itemTemplate.CreateContent();
                // Each item made by the carousel gets its own new question view.
                var question = (View)CreateQuestionView();
                Grid.SetRow(question, 1);
                item.Children.Add(question);
                return item;
            });
        }
    }
}
