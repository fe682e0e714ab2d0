/*
 * Builds in code the view for one answer in the risk-assessment question carousel: a bordered
 * frame with a checkbox or a radio button beside the answer text. A transparent layer over the
 * whole row sends taps to the page's answer command. The checkbox and radio button share column 0
 * and bind their visibility to opposite values of the carousel's current item IsRadio flag, so one
 * of them shows at a time. Converters are looked up first in the page's resources, then in the
 * application's.
 */
using PHR_MVVM.Theme;
using PHR_MVVM.ViewModels.RiskAssessment;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.RiskAssessment
{
    public partial class RiskAssessmentQuestionsPage : ContentPage
    {
        /// <summary>
        /// The answer item set as BindingContext supplies IsChecked, IsEnable and text. Bindings
        /// with an explicit source read from the carousel, the root page or the shared config and
        /// font instances instead.
        /// </summary>
        private Frame CreateAnswerItem()
        {
            var frame = new Frame
            {
                Padding = new Thickness(10),
                HasShadow = false
            };
            frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "White");
            frame.SetDynamicResource(Frame.BorderColorProperty, "OceanBlueColorOp10");

            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            var checkBox = new CheckBox();
            Grid.SetColumn(checkBox, 0);
            checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsChecked", BindingMode.TwoWay));
            // The inverse converter turns IsRadio false into visible true, so the checkbox appears
            // only for questions that are not radio-style.
            checkBox.SetBinding(VisualElement.IsVisibleProperty, new Binding("CurrentItem.IsRadio", converter: FindConverter("InverseBooleanConverter"), source: QuestionCarousel));
            checkBox.SetDynamicResource(CheckBox.ColorProperty, "OceanBlueColor");
            grid.Children.Add(checkBox);

            var radioButton = new SfRadioButton();
            Grid.SetColumn(radioButton, 0);
            radioButton.Margin = new Thickness(0);
            radioButton.SetValue(SfRadioButton.BorderWidthProperty, 2d);
            radioButton.SetBinding(SfRadioButton.CheckedColorProperty, new Binding("App_Dark_Main", source: XConfig.Instasnce));
            radioButton.SetBinding(SfRadioButton.IsCheckedProperty, new Binding("IsChecked", BindingMode.TwoWay));
            radioButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEnable"));
            radioButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("CurrentItem.IsRadio", source: QuestionCarousel));
            radioButton.SetBinding(SfRadioButton.UncheckedColorProperty, new Binding("App_Dark_Main", source: XConfig.Instasnce));
            radioButton.WidthRequest = 35;
            grid.Children.Add(radioButton);

            var answerLabel = new Label();
            Grid.SetColumn(answerLabel, 1);
            answerLabel.SetBinding(Label.FontFamilyProperty, new Binding("MediumFont", source: XFonts.Instasnce));
            answerLabel.FontSize = 16;
            answerLabel.SetBinding(Label.TextProperty, new Binding("text"));
            answerLabel.SetDynamicResource(Label.TextColorProperty, "DarkGray");
            answerLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            grid.Children.Add(answerLabel);

            // Added last and spanning both columns, this layer lies on top of the checkbox, radio
            // button and label, so a tap anywhere on the row reaches its gesture.
            var tapArea = new StackLayout { BackgroundColor = Color.Transparent };
            Grid.SetColumn(tapArea, 0);
            Grid.SetColumnSpan(tapArea, 2);
            var tapGesture = new TapGestureRecognizer();
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.AnswerCheckedCommand", source: RootPage));
            // Binding to "." passes the answer item itself as the parameter, so
            // AnswerCheckedCommand knows which answer was tapped.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            tapArea.GestureRecognizers.Add(tapGesture);
            grid.Children.Add(tapArea);

            frame.Content = grid;
            return frame;
        }

        /// <summary>
        /// Page resources win over application resources for the same key. A missing key, or a
        /// value that is not an IValueConverter, gives null.
        /// </summary>
        private IValueConverter FindConverter(string key)
        {
            object value = null;
            if (Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            return null;
        }
    }
}
