/*
 * Code-behind for the care-calendar add-record page. It builds the item templates for the image
 * and document lists in code, closes the media picker sheet when its view model sends the
 * CloseSheet message, and hands the hardware back button to the view model. The view model is
 * cached in vm each time the binding context changes, and the handlers read it from there. Other
 * handlers keep the view model in step with the UI: they clear the repeat fields when repeat is
 * switched off, swap the Endless button style, and rebuild the number column of the reminder
 * picker to match the chosen unit.
 */
using CustomActions.Common;
using FFImageLoading.Forms;
using PHR_MVVM.CustomComponents.Popups;
using PHR_MVVM.ViewModels.CareCalendar;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.CareCalendar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class AddRecordPage : ContentPage
    {
        /// <summary>
        /// Set in OnBindingContextChanged and null until a binding context is assigned, which is
        /// why the back button, switch and date handlers check it first.
        /// </summary>
        AddRecordPageViewModel vm;

        public AddRecordPage()
        {
            InitializeComponent();
            // Templates are assigned after InitializeComponent because ImagesList and
            // DocumentsList are the named elements that call creates.
            BindableLayout.SetItemTemplate(ImagesList, CreateImageItemTemplate());
            BindableLayout.SetItemTemplate(DocumentsList, CreateDocumentItemTemplate());


            // The subscription has no source filter, so a CloseSheet message from any
            // AddRecordPageViewModel instance closes this page's sheet.
            MessagingCenter.Subscribe<AddRecordPageViewModel>(this, "CloseSheet", (s) =>
            {
                MediaPickerSheet.CloseSheet();
            });
           
        }
       
        protected override void OnBindingContextChanged()
        {
            // The explicit cast throws if the context is some other type, and a null context
            // leaves vm null.
            vm = (AddRecordPageViewModel)BindingContext;

            base.OnBindingContextChanged();
        }

        protected override bool OnBackButtonPressed()
        {
            if (vm != null)
            {
                // Returning true consumes the press, so navigation is left to BackButtonCommand;
                // without a view model the default back behaviour runs.
                vm.BackButtonCommand.Execute(null);
                return true;
            }
            return base.OnBackButtonPressed();
        }

        private void SfSwitch_StateChanged(object sender, SwitchStateChangedEventArgs e)
        {
            if (vm != null)
            {
                // When repeat is turned off, all four repeat fields are reset to zero so no stale
                // interval or end values stay on the model.
                if (!vm.IsRepeatSwitchOn)
                {
                    vm.TreatmentPlanRecordModelUI.RepeatEvery = 0;
                    vm.TreatmentPlanRecordModelUI.RepeatEveryTimeUnit = 0;
                    vm.TreatmentPlanRecordModelUI.EndAfter = 0;
                    vm.TreatmentPlanRecordModelUI.EndAfterTimeUnit = 0;
                }
            }
        }

        void TapOnStartDate(System.Object sender, System.EventArgs e)
        {
            // Tapping the start-date area moves focus to the date picker and takes it off
            // BorderlessEntry; StartDate_Focused does the same when focus arrives by other means.
            ReminderStartDatePicker.Focus();
            BorderlessEntry.Unfocus();
        }

        void StartDate_Focused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            ReminderStartDatePicker.Focus();
            BorderlessEntry.Unfocus();
        }

        private async void PickerItemTapped(object sender, EventArgs e)
        {
            (BindingContext as AddRecordPageViewModel)._MediaHelper.AddMediaOptions(null);
            // Media options are added on the helper with a null argument before the sheet opens;
            // the sheet is closed again by the CloseSheet message subscribed in the constructor.
            await MediaPickerSheet.OpenSheet();
        }

        void ReminderStartDatePicker_Unfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            var datePicker = (sender as DatePicker);
            // Whenever the picker loses focus showing its MinimumDate, that date is written to
            // StartDate explicitly; other dates are not touched here.
            if (datePicker.Date == datePicker.MinimumDate)
            {
                if (vm != null)
                {
                    vm.StartDate = datePicker.MinimumDate;
                }
            }
        }

        void EndlessSelectedClicked(System.Object sender, System.EventArgs e)
        {
            // Endless true gives btnStyle and false gives EndlessbtnStyle; both come from
            // application resources, and a missing key throws.
            if (vm.TreatmentPlanRecordModelUI.Endless == true)
            {
                EndlessBtn.Style = (Style)Application.Current.Resources["btnStyle"];
            }
            else
            {
                EndlessBtn.Style = (Style)Application.Current.Resources["EndlessbtnStyle"];
            }
        }

        private void Picker_SelectionChanged(object sender, Syncfusion.SfPicker.XForms.SelectionChangedEventArgs e)
        {
            // Only the days picker mode is handled. e.NewValue is read as a two-column selection,
            // where index 0 is the number and index 1 is the unit name, which is matched against
            // NumberUnitList by name.
            if (vm.EnumPickerValue == CustomActions.Common.ReminderPicker.days)
            {
                System.Collections.IList selection = (System.Collections.IList)e.NewValue;
                var unitSelected = vm.NumberUnitList.FirstOrDefault(x => x.Name == selection[1].ToString());
                if (unitSelected == null)
                    return;
                // Unit 1 offers numbers 15 to 59, since Range(15, 45) starts at 15 and yields 45
                // values. The list is rebuilt only when its first entry is not 15 in Arabic
                // digits, so repeated selections keep the existing collection.
                if (unitSelected.Id == 1)
                {
                    if (vm.NumberList[0] != DateHelper.ConvertNumberToArabic(15.ToString()) )
                    {
                        vm.NumberList = new System.Collections.ObjectModel.ObservableCollection<string>(Enumerable.Range(15, 45)
                             .Select(day => DateHelper.ConvertNumberToArabic(day.ToString())));

                        // A new outer collection replaces PickerItemsSource, so the picker
                        // receives both columns again, the second being the unit names.
                        vm.PickerItemsSource = new System.Collections.ObjectModel.ObservableCollection<System.Collections.ObjectModel.ObservableCollection<string>>() {
                        vm.NumberList,
                        CustomActions.Common.Helpers.ToObservableCollection(vm.NumberUnitList.Select(x=>x.Name)),
                   };
                    }
                }
                else if (unitSelected.Id == 2)
                {
                    // Unit 2 offers numbers 1 to 23 (Range(1, 23)).
                    if (vm.NumberList.Count() != 24)
                    {
                        vm.NumberList = new System.Collections.ObjectModel.ObservableCollection<string>(Enumerable.Range(1, 23)
                             .Select(day => DateHelper.ConvertNumberToArabic(day.ToString())));
                    }
                    
                   // The selected number is turned back into English digits so it can be compared
                   // with "1" and "2" and parsed by Convert.ToInt32.
                   var item= DateHelper.ConvertNumberToEnglish(selection[0].ToString());
                    // Branches are tested in order: 1 gives Hour_one; 2, or 11 and up, gives
                    // Hour_Two (Range(11, 23) covers 11 to 33); otherwise 3 to 10 gives Hours,
                    // because 11 and 12 of Range(3, 10) are taken by the earlier branch. For
                    // example, 5 fails the first two tests and lands on Hours.
                    if (item == 1.ToString())
                    {
                        // The unit's Name is changed in place. The unit column is rebuilt below so
                        // the new label shows, and the next lookup by name uses that label.
                        vm.NumberUnitList.FirstOrDefault(x => x.Id == 2).Name = CustomActions.Common.Translation.Resx.Resource.Hour_one;
                    }
                    else if (item == 2.ToString() || (Enumerable.Range(11, 23).Contains(Convert.ToInt32(item))))
                    {
                        vm.NumberUnitList.FirstOrDefault(x => x.Id == 2).Name = CustomActions.Common.Translation.Resx.Resource.Hour_Two;
                    }
                    else if (Enumerable.Range(3, 10).Contains(Convert.ToInt32(item)) )
                    {
                        vm.NumberUnitList.FirstOrDefault(x => x.Id == 2).Name = CustomActions.Common.Translation.Resx.Resource.Hours;
                    }
                   
                    // Unlike units 1 and 3, the source is rebuilt on every change here, because
                    // the unit name can change while the numbers stay the same.
                    vm.PickerItemsSource = new System.Collections.ObjectModel.ObservableCollection<System.Collections.ObjectModel.ObservableCollection<string>>() {
                        vm.NumberList,
                        CustomActions.Common.Helpers.ToObservableCollection(vm.NumberUnitList.Select(x=>x.Name)),
                    };
                   
                }
                else if (unitSelected.Id == 3)
                {
                    // Unit 3 allows only the number 1; the list is rebuilt when it does not
                    // already hold exactly one entry.
                    if (vm.NumberList.Count() != 1)
                    {
                        vm.NumberList = new System.Collections.ObjectModel.ObservableCollection<string>(Enumerable.Range(1, 1)
                                .Select(day => DateHelper.ConvertNumberToArabic(day.ToString())));
                        vm.PickerItemsSource = new System.Collections.ObjectModel.ObservableCollection<System.Collections.ObjectModel.ObservableCollection<string>>() {
                        vm.NumberList,
                        CustomActions.Common.Helpers.ToObservableCollection(vm.NumberUnitList.Select(x=>x.Name)),
                   };
                    }
                }
            }

        }

        private DataTemplate CreateImageItemTemplate()
        {
            // Each image cell is a grid holding a 130 by 120 rounded, clipped frame around a
            // CachedImage bound to the item's Path, with a round delete button overlaid at the top
            // end.
            return new DataTemplate(() =>
            {
                var item = new Grid
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var boxImg = new CachedImage
                {
                    Aspect = Aspect.Fill,
                    DownsampleToViewSize = false,
                    DownsampleUseDipUnits = true
                };
                // DownsampleHeight is bound to the image's own Width, with view-size downsampling
                // off, so the decode height follows the laid-out width in DIP units.
                boxImg.SetBinding(CachedImage.DownsampleHeightProperty, new Binding("Width", source: RelativeBindingSource.Self));
                boxImg.SetBinding(CachedImage.SourceProperty, new Binding("Path"));

                var framContainer = new Frame
                {
                    Padding = new Thickness(0),
                    BackgroundColor = Color.Transparent,
                    BorderColor = Color.Transparent,
                    CornerRadius = 6,
                    HasShadow = false,
                    HeightRequest = 120,
                    IsClippedToBounds = true,
                    WidthRequest = 130,
                    Content = boxImg
                };
                item.Children.Add(framContainer);

                var deleteButton = new Button
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    BackgroundColor = Color.FromHex("#045DAD"),
                    CornerRadius = 15,
                    HeightRequest = 30,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Text = "X",
                    TextColor = Color.White,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    WidthRequest = 30
                };
                // The button's context is bound to the page's BindingContext, so
                // DeleteImageCommand resolves on the view model rather than on the image item. The
                // parameter is the grid's context, which is the image item, so the command
                // receives the entry to remove.
                deleteButton.SetBinding(BindingContextProperty, new Binding("BindingContext", source: this));
                deleteButton.SetBinding(Button.CommandProperty, new Binding("DeleteImageCommand"));
                deleteButton.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: item));
                item.Children.Add(deleteButton);

                return item;
            });
        }

        private DataTemplate CreateDocumentItemTemplate()
        {
            return new DataTemplate(() =>
            {
                // Each document cell shows a fixed PDF icon above a label bound to DocName, with
                // the same overlaid delete button as the image cell.
                var docitem = new Grid
                {
                    ColumnSpacing = 0,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var content = new StackLayout
                {
                    Padding = new Thickness(0, 13, 0, 0),
                    Orientation = StackOrientation.Vertical,
                    Spacing = 6,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                content.Children.Add(new Image
                {
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 50,
                    Source = "pdficon.png",
                    WidthRequest = 50
                });

                var docName = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Color.Black
                };
                // SetDynamicResource keeps the label linked to the St_XEntryDetailLabel resource,
                // so the style updates if that resource is replaced.
                docName.SetDynamicResource(StyleProperty, "St_XEntryDetailLabel");
                docName.SetBinding(Label.TextProperty, new Binding("DocName"));
                content.Children.Add(docName);

                docitem.Children.Add(content);

                var deleteButton = new Button
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    BackgroundColor = Color.FromHex("#045DAD"),
                    CornerRadius = 15,
                    FontAttributes = FontAttributes.Bold,
                    HeightRequest = 30,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Text = "X",
                    TextColor = Color.White,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    WidthRequest = 30
                };
                // The same context binding applies here: the command is DeleteDocCommand from the
                // page's view model, and the parameter is the document item taken from docitem's
                // context.
                deleteButton.SetBinding(BindingContextProperty, new Binding("BindingContext", source: this));
                deleteButton.SetBinding(Button.CommandProperty, new Binding("DeleteDocCommand"));
                deleteButton.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: docitem));
                docitem.Children.Add(deleteButton);

                return docitem;
            });
        }
    }
}
