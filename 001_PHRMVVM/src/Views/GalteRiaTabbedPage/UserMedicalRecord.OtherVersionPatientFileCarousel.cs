/*
 * Builds, in code, the card shown for each patient file in the PatientsFileCarousal list, with the
 * MedicalRecordsVM as the page's binding context. Each card puts a check box beside the patient
 * name and hospital name. An invisible tap area over the card sends the tapped item to the page
 * view model's SelectPatientFileForFilter command.
 */
using PHR_MVVM.Theme;
using PHR_MVVM.ViewModels.Medical_Records;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.GalteRiaTabbedPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserMedicalRecord : BaseContentPage
    {
        //Parameters Constructor
        public UserMedicalRecord(MedicalRecordsVM medicalRecordsVM)
        {
            // Must run first: it creates the XAML elements, so PatientsFileCarousal and
            // PatientFiles are not yet set before it.
            InitializeComponent();

            BindingContext = medicalRecordsVM;
            // Each item gets its own controls, so bindings without a source resolve against that
            // item rather than against the page.
            PatientsFileCarousal.ItemTemplate = new DataTemplate(() =>
            {
                // 0. Check box
                var checkBox = new CheckBox();
                // The check box fills column 0 across both rows, so it sits vertically beside the
                // two text lines.
                Grid.SetRow(checkBox, 0);
                Grid.SetRowSpan(checkBox, 2);
                Grid.SetColumn(checkBox, 0);
                checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsPatientChecked"));
                checkBox.SetDynamicResource(CheckBox.ColorProperty, "OceanBlueColor");

                // 1. Patient
                var nameLabel = new Label();
                Grid.SetRow(nameLabel, 0);
                Grid.SetColumn(nameLabel, 1);
                nameLabel.SetBinding(Label.FontFamilyProperty, new Binding("MediumFont", source: XFonts.Instasnce));
                nameLabel.SetBinding(Label.FontSizeProperty, new Binding("MedFontSize", source: XFonts.Instasnce));
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                // Dynamic resources follow later changes to the named resource, unlike a value
                // copied once.
                nameLabel.SetDynamicResource(Label.TextColorProperty, "DarkBlue");

                var hospitalLabel = new Label();
                Grid.SetRow(hospitalLabel, 1);
                Grid.SetColumn(hospitalLabel, 1);
                hospitalLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
                hospitalLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
                hospitalLabel.SetBinding(Label.TextProperty, new Binding("HospitalName"));
                hospitalLabel.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");

                var tapGesture = new TapGestureRecognizer();
                // Inside the template the binding context is the item, so the command is reached
                // through PatientFiles, whose BindingContext is the page view model.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectPatientFileForFilter", source: PatientFiles));
                // "." passes the whole bound item as the command parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                var tapArea = new StackLayout
                {
                    GestureRecognizers =
                    {
                        tapGesture
                    }
                };
                // This spans both rows and columns and is listed last among the grid children, so
                // it is drawn above the check box and labels.
                Grid.SetRow(tapArea, 0);
                Grid.SetRowSpan(tapArea, 2);
                Grid.SetColumn(tapArea, 0);
                Grid.SetColumnSpan(tapArea, 2);

                return new ViewCell
                {
                    View = new Frame
                    {
                        Margin = new Thickness(15, 0, 15, 15),
                        Padding = new Thickness(0),
                        BorderColor = Color.FromRgba(93, 173, 102, 4),
                        CornerRadius = 8,
                        HasShadow = false,
                        Content = new Grid
                        {
                            Padding = new Thickness(5),
                            ColumnDefinitions =
                            {
                                new ColumnDefinition { Width = GridLength.Auto },
                                new ColumnDefinition { Width = GridLength.Star }
                            },
                            RowDefinitions =
                            {
                                new RowDefinition { Height = GridLength.Auto },
                                new RowDefinition { Height = GridLength.Auto }
                            },
                            RowSpacing = 5,

                            Children =
                            {
                                checkBox,
                                nameLabel,
                                hospitalLabel,
                                tapArea
                            }
                        }
                    }
                };
            });

        }
    }
}
