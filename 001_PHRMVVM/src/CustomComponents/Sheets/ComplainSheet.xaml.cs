/*
 * Code-behind for a sheet that opens the problem date picker on tap and marks the reason input as
 * errored while its text is blank or too short.
 */
using PHR_MVVM.CustomControls;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents.Sheets
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComplainSheet : KeyboardSample
    {
        public ComplainSheet()
        {
            InitializeComponent();
        }

        private void TapOnProblemStartDate(object sender, EventArgs e)
        {
            ProblemDatePicker.Focus();
        }

        private void ReasonEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Whitespace-only text is always an error; otherwise "ab" (length 2) sets HasError and
            // "abc" clears it.
            ReasonTextInput.HasError = string.IsNullOrWhiteSpace(ReasonEntry.Text) || ReasonEntry.Text?.Length < 3;
        }
    }
}
