/*
 * A reusable picker sheet view that exposes bindable properties for title, visibility, image,
 * items and the command to run on a choice, and passes the items source straight to its list
 * control. A choice arrives either through the list's ItemSelected event or through a tap gesture
 * that carries the option as its parameter. Both paths ignore options whose StateMsg is non-empty.
 * Otherwise they broadcast "CloseSheet" through MessagingCenter with the parent view model as
 * sender, then execute SelectedChangedCommand with the chosen item. ParentBindingContext must hold
 * one of a fixed set of view model types, or no close message goes out.
 */
using Prism.Commands;
using System;
using System.Collections;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.DataTemplates {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MediaPickerOptionTemplate : StackLayout {
        /// <summary>
        /// The command defaults to null. When it is unset, a choice still sends the close message
        /// but runs nothing, because of the null-conditional call in the handlers.
        /// </summary>
        public static readonly BindableProperty SelectedChangedCommandProperty =
            BindableProperty.Create("SelectedChangedCommand", typeof(DelegateCommand<object>), typeof(MediaPickerOptionTemplate), null, BindingMode.TwoWay);

        public DelegateCommand<object> SelectedChangedCommand {
            get { return (DelegateCommand<object>)GetValue(SelectedChangedCommandProperty); }
            set { SetValue(SelectedChangedCommandProperty, value); }
        }

        public static readonly BindableProperty PickerSelectedItemProperty = BindableProperty.Create("PickerSelectedItem", typeof(object), typeof(MediaPickerOptionTemplate), null, BindingMode.OneWay);
        public object PickerSelectedItem {
            get { return GetValue(PickerSelectedItemProperty); }
            set { SetValue(PickerSelectedItemProperty, value); }
        }
        public static readonly BindableProperty PickerTitleProperty = BindableProperty.Create("PickerTitle", typeof(string), typeof(MediaPickerOptionTemplate), null, BindingMode.TwoWay);
        public string PickerTitle {
            get { return (string)GetValue(PickerTitleProperty); }
            set { SetValue(PickerTitleProperty, value); }
        }
        public static readonly BindableProperty PickerVisibleProperty = BindableProperty.Create("PickerVisible", typeof(bool), typeof(MediaPickerOptionTemplate), false, BindingMode.TwoWay);
        public bool PickerVisible {
            get { return (bool)GetValue(PickerVisibleProperty); }
            set { SetValue(PickerVisibleProperty, value); }
        }
        /// <summary>
        /// Holds the hosting page's view model, apart from this view's own BindingContext; its
        /// runtime type picks which sender the close message uses.
        /// </summary>
        public static BindableProperty ParentBindingContextProperty = BindableProperty.Create("ParentBindingContext", typeof(object), typeof(MediaPickerOptionTemplate), null, BindingMode.TwoWay, propertyChanged: OnParentContextPropertyChanged);
        public object ParentBindingContext {
            get { return GetValue(ParentBindingContextProperty); }
            set { SetValue(ParentBindingContextProperty, value); }
        }
        /// <summary>
        /// Writes a new, non-null value back onto the same property. A null value is still stored
        /// by the property system, but it is not echoed here.
        /// </summary>
        static void OnParentContextPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
            if (newValue != oldValue && newValue != null) {
                (bindable as MediaPickerOptionTemplate).ParentBindingContext = newValue;
            }
        }
        public static BindableProperty PickerItemsSourceProperty = BindableProperty.Create("PickerItemsSource", typeof(IEnumerable), typeof(MediaPickerOptionTemplate), null, BindingMode.OneWay, propertyChanged: PickerItemsSourceChenged);
        /// <summary>
        /// Hands each new source to the list control named list in the XAML. A value that is not an
        /// IEnumerable arrives there as null.
        /// </summary>
        private static void PickerItemsSourceChenged(BindableObject bindable, object oldValue, object newValue) {
            (bindable as MediaPickerOptionTemplate).list.ItemsSource = newValue as IEnumerable;
        }
        public IEnumerable PickerItemsSource {
            get { return (IEnumerable)GetValue(PickerItemsSourceProperty); }
            set { SetValue(PickerItemsSourceProperty, value); }
        }
        public static readonly BindableProperty PickerImageProperty = BindableProperty.Create("PickerImage", typeof(string), typeof(MediaPickerOptionTemplate), null, BindingMode.OneWay);
        public string PickerImage {
            get { return (string)GetValue(PickerImageProperty); }
            set { SetValue(PickerImageProperty, value); }
        }


        
        public MediaPickerOptionTemplate() {
            InitializeComponent();
        }

        /// <summary>
        /// Casts ParentBindingContext to its concrete view model type before sending, because
        /// MessagingCenter subscribers match on the sender's type. Only the first matching branch
        /// sends, so each call sends at most one message. A null context or an unlisted type sends
        /// nothing, and the sheet stays open.
        /// </summary>
        private void BoxTapGestureRecognizer_Tapped(object sender, EventArgs e) {
            if (ParentBindingContext is PHR_MVVM.ViewModels.MedicalHistory.ManageInnerViewModel) {
                MessagingCenter.Send((PHR_MVVM.ViewModels.MedicalHistory.ManageInnerViewModel)ParentBindingContext, "CloseSheet");
            }
            else if (ParentBindingContext is PHR_MVVM.ViewModels.MedicalHistory.AddMedicationViewModel) {
                MessagingCenter.Send((PHR_MVVM.ViewModels.MedicalHistory.AddMedicationViewModel)ParentBindingContext, "CloseSheet");
            }
            else if (ParentBindingContext is PHR_MVVM.ViewModels.Reservation.PaymentDetailsViewModel) {
                MessagingCenter.Send((PHR_MVVM.ViewModels.Reservation.PaymentDetailsViewModel)ParentBindingContext, "CloseSheet");
            }
            else if (ParentBindingContext is PHR_MVVM.ViewModels.RelatedAccountInfoViewModel) {
                MessagingCenter.Send((PHR_MVVM.ViewModels.RelatedAccountInfoViewModel)ParentBindingContext, "CloseSheet");
            }
            else if (ParentBindingContext is PHR_MVVM.ViewModels.HomeCareReservationDetailsViewModel) {
                MessagingCenter.Send((PHR_MVVM.ViewModels.HomeCareReservationDetailsViewModel)ParentBindingContext, "CloseSheet");
            }
            else if (ParentBindingContext is PHR_MVVM.ViewModels.ProfileViewViewModel) {
                MessagingCenter.Send((PHR_MVVM.ViewModels.ProfileViewViewModel)ParentBindingContext, "CloseSheet");
            }
            else if (ParentBindingContext is PHR_MVVM.ViewModels.Appointement.UploadFilesPageViewModel) {
                MessagingCenter.Send((PHR_MVVM.ViewModels.Appointement.UploadFilesPageViewModel)ParentBindingContext, "CloseSheet");
            }
            else if (ParentBindingContext is PHR_MVVM.ViewModels.CareCalendar.AddRecordPageViewModel) {
                MessagingCenter.Send((PHR_MVVM.ViewModels.CareCalendar.AddRecordPageViewModel)ParentBindingContext, "CloseSheet");
            }
        }


        /// <summary>
        /// The list raises this event with a null item when its selection is cleared, so that case
        /// is skipped.
        /// </summary>
        private void list_ItemSelected(object sender, SelectedItemChangedEventArgs e) {
            if (e.SelectedItem == null) {
                return;
            }
            // Every item must be a PickerUiOptions, since the as-cast gives null otherwise. An
            // option with a state message counts as unavailable: it neither closes the sheet nor
            // runs the command.
            if (string.IsNullOrEmpty((e.SelectedItem as PHR_MVVM.Models.PickerUiOptions).StateMsg)) {
                // The close message goes out before the command runs, so the command sees the
                // sheet already asked to close.
                BoxTapGestureRecognizer_Tapped(sender, e);
                SelectedChangedCommand?.Execute(e.SelectedItem);
            }
        }

        /// <summary>
        /// Handles a tap whose TappedEventArgs parameter holds the option. The same StateMsg rule
        /// and close-then-execute order as list_ItemSelected apply.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e) {
            // The direct cast requires the gesture to pass TappedEventArgs, which is how the tap
            // gesture delivers its command parameter.
            TappedEventArgs p = (TappedEventArgs)e;
            if (string.IsNullOrEmpty((p.Parameter as PHR_MVVM.Models.PickerUiOptions).StateMsg)) {
                BoxTapGestureRecognizer_Tapped(sender, e);
                SelectedChangedCommand?.Execute(p.Parameter);
            }
        }
    }
}
