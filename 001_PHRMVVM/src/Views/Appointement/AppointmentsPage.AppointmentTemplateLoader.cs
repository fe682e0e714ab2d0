/*
 * Builds in code the card for one appointment: labels bound to the item, a wrapping row of action
 * buttons and, for past visits, a rating block, all wrapped in a Frame. Text, visibility and
 * enabled state bind to the item's own properties through the Text, Shown and Enabled helpers. Tap
 * and Action instead bind their commands through root, so root must be set before LoadDataTemplate
 * runs.
 */
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Converters;
using Xamarin.Forms;

namespace PHR_MVVM.Views.Appointement
{
    public partial class AppointmentsPage : ContentPage
    {
        private AppointmentsPage RootPage;
        private Grid MainNavBarGrid;

        /// <summary>
        /// Loads the appointment card (a UserReservationUIModel) that InitializeComponent's
        /// "AppointmentTemplate" uses; its buttons run the page view model's commands with the item.
        /// </summary>
        private class AppointmentTemplateLoader
        {
            internal object[] parentValues;
            /// <summary>
            /// The page whose BindingContext, its view model, serves as the source for every
            /// command binding on the card.
            /// </summary>
            internal AppointmentsPage root;

            internal object LoadDataTemplate()
            {
                var card = new StackLayout { Padding = new Thickness(15), Spacing = 4 };

                var doctor = Text("DoctorName", 15);
                // Tapping the doctor's name runs the profile command with this appointment as
                // parameter.
                doctor.GestureRecognizers.Add(Tap("NavigateDoctorProfileCommand"));
                card.Children.Add(doctor);
                card.Children.Add(Text("DisplayingSpecialityName", 13));
                card.Children.Add(Shown(Text("HospitalName", 13), "IsHospitalDetailsVisible"));
                var when = new Label { FontSize = 13 };
                // Three values go into one label; for example date "05 Mar", from "10:00", to
                // "10:30" gives "05 Mar  10:00 - 10:30", with two spaces after the date.
                when.SetBinding(Label.TextProperty, new MultiBinding
                {
                    Bindings = { new Binding("AppoinmentDate"), new Binding("FromTimeTxt"), new Binding("ToTimeTxt") },
                    StringFormat = "{0}  {1} - {2}"
                });
                card.Children.Add(when);
                card.Children.Add(Text("VisitTypeTxt", 13));
                card.Children.Add(Shown(Text("ExceptionTypeTxt", 13), "ExceptionTypeVisible"));
                card.Children.Add(Shown(Text("Note", 13), "IsNotesVisible"));

                var price = new Label { FontSize = 13 };
                // For example price "200", currency "X", state "Paid" gives "200 X  Paid"; the
                // whole row hides when PaymentRowVisible is false.
                price.SetBinding(Label.TextProperty, new MultiBinding
                {
                    Bindings = { new Binding("Price"), new Binding("Currency"), new Binding("PaymentStateTxt") },
                    StringFormat = "{0} {1}  {2}"
                });
                card.Children.Add(Shown(price, "PaymentRowVisible"));

                // Wrap lets the buttons flow onto more rows when they don't fit side by side.
                var buttons = new FlexLayout { Wrap = Xamarin.Forms.FlexWrap.Wrap };
                // Visibility and enabled state bind to separate flags, so a pay button can be
                // shown but greyed out.
                buttons.Children.Add(Enabled(Shown(Action(Resource.PayWithCredit, "PayCommand"), "IsPayButtonVisible"), "IsPayButtonEnabled"));
                buttons.Children.Add(Enabled(Shown(Action(Resource.PayViaFawry, "PayByFawryCommand"), "IsFawryBtnVisible"), "IsFawryBtnEnabled"));
                buttons.Children.Add(Shown(Action(Resource.JoinCall, "JoinMeetingCommand"), "IsJoinButtonVisible"));
                buttons.Children.Add(Shown(Action(Resource.ShowMap, "GetCurrentLocationCommand"), "IsHospitalMapIconVisible"));
                buttons.Children.Add(Shown(Action(Resource.MedicalReport, "ViewReportCommand"), "IsRecommendationsBtnVisible"));
                // The upload button has no visibility binding, so it shows on every card.
                buttons.Children.Add(Action(Resource.UploadFiles, "NavigateToUploadFilesPageCommand"));
                buttons.Children.Add(Shown(Action(Resource.Cancel, "CancelBtnCommand"), "CanCancel"));
                card.Children.Add(buttons);

                // Past visits only: an upcoming one has nothing to rate yet.
                var past = new StackLayout();
                // InverseBooleanConverter shows this block when Upcoming is false; a null or
                // non-bool Upcoming also shows it, since the converter returns true for those.
                past.SetBinding(VisualElement.IsVisibleProperty, new Binding("Upcoming", converter: new InverseBooleanConverter()));
                var rating = new StackLayout { Spacing = 4 };
                // Nested inside the past-visit block, so the rating shows only when both Upcoming
                // is false and IsRatingSectionVisible is true.
                rating.SetBinding(VisualElement.IsVisibleProperty, "IsRatingSectionVisible");
                rating.Children.Add(Shown(Text("RatingHeadertxt", 13), "RatingHeadertxtVisible"));
                var rateButtons = new StackLayout { Orientation = StackOrientation.Horizontal };
                // Once IsRated is true, the rate and did-not-attend buttons hide while the header
                // stays.
                rateButtons.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRated", converter: new InverseBooleanConverter()));
                rateButtons.Children.Add(Action(Resource.RateTheDoctor, "RateAppointmentCommand"));
                rateButtons.Children.Add(Action(Resource.DidNotAttend, "DidNotAttendCommand"));
                rating.Children.Add(rateButtons);
                past.Children.Add(rating);
                card.Children.Add(past);

                return new Frame { Margin = new Thickness(10, 5), Padding = new Thickness(0), CornerRadius = 6, HasShadow = false, Content = card };
            }

            /// <summary>
            /// A path without a source binds to the card's BindingContext, the appointment item
            /// itself.
            /// </summary>
            static Label Text(string path, double size)
            {
                var label = new Label { FontSize = size };
                label.SetBinding(Label.TextProperty, path);
                return label;
            }

            /// <summary>
            /// Returns the view it was given, so calls can be nested around a constructor, as
            /// Enabled(Shown(...)) does.
            /// </summary>
            static T Shown<T>(T view, string path) where T : View
            {
                view.SetBinding(VisualElement.IsVisibleProperty, path);
                return view;
            }

            static T Enabled<T>(T view, string path) where T : View
            {
                view.SetBinding(VisualElement.IsEnabledProperty, path);
                return view;
            }

            TapGestureRecognizer Tap(string command)
            {
                var tap = new TapGestureRecognizer();
                // With root as source, "BindingContext.X" reaches the page's view model instead of
                // the item.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext." + command, source: root));
                // "." passes the whole appointment item as the command parameter.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                return tap;
            }

            Button Action(string text, string command)
            {
                var button = new Button { Text = text, FontSize = 12, Margin = new Thickness(0, 0, 6, 6) };
                // The same binding as Tap: the command comes from the page's view model and the
                // item is passed as parameter.
                button.SetBinding(Button.CommandProperty, new Binding("BindingContext." + command, source: root));
                button.SetBinding(Button.CommandParameterProperty, ".");
                return button;
            }
        }
    }
}
