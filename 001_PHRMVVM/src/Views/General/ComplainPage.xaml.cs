using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.General
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComplainPage : ContentPage
    {
        public ComplainPage()
        {
            InitializeComponent();
        }

        private void TapOnProblemStartDate(object sender, EventArgs e)
        {
            // Focusing the date picker lets a tap on the start-date area open date selection.
            ProblemDatePicker.Focus();
        }

        private void ReasonEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Flags an error for blank input or under three characters: "ab" sets HasError, "abc"
            // clears it, and "  a" also passes because it is not all whitespace.
            ReasonTextInput.HasError = string.IsNullOrWhiteSpace(ReasonEntry.Text) || ReasonEntry.Text?.Length < 3;
        }
    }
}
