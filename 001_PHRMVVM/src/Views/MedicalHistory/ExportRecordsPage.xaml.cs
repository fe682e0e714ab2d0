/*
 * Code-behind for a Xamarin.Forms page whose layout is defined in XAML and compiled ahead of time;
 * the constructor builds that layout, and the methods below take the sender and event arguments of
 * focus and tap events.
 */
using PHR_MVVM.ViewModels.MedicalHistory;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.MedicalHistory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExportRecordsPage : ContentPage
    {
        public ExportRecordsPage()
        {
            // Builds the XAML layout and connects its event handlers; without this call the page
            // shows none of its markup.
            InitializeComponent();
        }

        void ReminderEndDatePicker_Unfocused(object sender, FocusEventArgs e)
        {
        }

        void ReminderStartDatePicker_Unfocused(object sender, FocusEventArgs e)
        {
        }

        void TapOnStartDate(object sender, EventArgs e)
        {
        }

        void TapOnEndDate(object sender, EventArgs e)
        {
        }

        void StartDate_Focused(object sender, FocusEventArgs e)
        {
        }
    }
}
