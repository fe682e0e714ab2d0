/*
 * A popup page that holds its state in bindable properties: grouped related accounts, a country
 * list, header texts, display flags, a selected account and commands that the caller supplies. The
 * constructor points the binding context of MainPopupContent at the page itself, so bindings
 * inside that element read these properties. The commands are only stored here and the caller
 * decides what they do. The page's own code handles just two things: closing, through the close
 * tap or a background tap, and switching to right-to-left layout when the cached language is
 * Arabic.
 */
using Prism;
using Prism.Commands;
using PHR_MVVM.ViewModels;
using Prism.Events;
using Prism.Ioc;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PHR_MVVM.Theme;
using PHR_MVVM.Helpers;
using CustomActions.Common.Translation;
using PHR_MVVM.Business.Models.DTOs.Authentication;
using Rg.Plugins.Popup.Services;
namespace PHR_MVVM.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RelatedAccountsPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// The list defaults to null, so anything bound to it sees no items until the caller
        /// assigns one.
        /// </summary>
        public static readonly BindableProperty RelatedUsersListProperty = BindableProperty.Create("RelatedUsersList", typeof(List<RelatedAccountsGrouping>), typeof(RelatedAccountsPopup), null, BindingMode.OneWay);
        public static readonly BindableProperty CountryListProperty = BindableProperty.Create("CountryList", typeof(List<string>), typeof(RelatedAccountsPopup), null, BindingMode.OneWay);
        public static readonly BindableProperty DisplayingCharsProperty = BindableProperty.Create("DisplayingChars", typeof(string), typeof(RelatedAccountsPopup), string.Empty, BindingMode.OneWay);
        /// <summary>
        /// When no value is set, the popup height is 450.
        /// </summary>
        public static readonly BindableProperty HeightPopUPProperty = BindableProperty.Create("HeightPopUP", typeof(int), typeof(RelatedAccountsPopup), 450, BindingMode.OneWay);
        /// <summary>
        /// This flag and the other TwoWay properties write changes back to their binding source, so
        /// the caller's view model sees updates made through the popup.
        /// </summary>
        public static readonly BindableProperty IsProfileSwitchProperty = BindableProperty.Create("IsProfileSwitch", typeof(bool), typeof(RelatedAccountsPopup), false, BindingMode.TwoWay);
        public static readonly BindableProperty IsCountryPickerProperty = BindableProperty.Create("IsCountryPicker", typeof(bool), typeof(RelatedAccountsPopup), false, BindingMode.TwoWay);
        public static readonly BindableProperty TitleProperty = BindableProperty.Create("Title", typeof(string), typeof(RelatedAccountsPopup), null, BindingMode.TwoWay);
        public static readonly BindableProperty ActiveAccountFullNameProperty = BindableProperty.Create("ActiveAccountFullName", typeof(string), typeof(RelatedAccountsPopup), string.Empty, BindingMode.OneWay);
        /// <summary>
        /// Unlike its neighbours, this one is created with CreateAttached and is not readonly. It
        /// is registered under the name "SwitchProfileActiveAccountCommand", and the
        /// SwitchProfileActiveAccountCommand wrapper below reads and writes through this field.
        /// </summary>
        public static BindableProperty SwitchProfileActiveAccountCommmandProperty = BindableProperty.CreateAttached("SwitchProfileActiveAccountCommand", typeof(DelegateCommand<object>), typeof(RelatedAccountsPopup), null, BindingMode.TwoWay);
        public static readonly BindableProperty ItemSelectedCommandProperty = BindableProperty.Create("ItemSelectedCommand", typeof(DelegateCommand<object>), typeof(RelatedAccountsPopup), null, BindingMode.TwoWay);
        public static readonly BindableProperty AddMemberCommandProperty = BindableProperty.Create("AddMemberCommand", typeof(DelegateCommand), typeof(RelatedAccountsPopup), null, BindingMode.TwoWay);
        public static readonly BindableProperty SelectedAccountProperty = BindableProperty.Create("SelectedAccount", typeof(RelatedAccountResponseDTO), typeof(RelatedAccountsPopup), null, BindingMode.TwoWay);
        /// <summary>
        /// Header1 raises no change notification, so a binding only picks up the value it holds
        /// when the binding is evaluated. Header2 and Header3 notify on every set.
        /// </summary>
        public string Header1 { get; set; }
        private string header2;
        public string Header2 
        {
            get { return header2; }
            // OnPropertyChanged takes the caller's member name, here "Header2", so bindings to
            // this header refresh after each assignment.
            set { header2 = value; OnPropertyChanged(); }
        }
        private string header3;
        public string Header3 
        {
            get { return header3; }
            set { header3 = value; OnPropertyChanged(); }
        }
        public RelatedAccountsPopup()
        {
            InitializeComponent();
            // Setting the context on the content element rather than the page leaves the page's
            // own BindingContext free for the caller to set.
            MainPopupContent.BindingContext = this;
            // Only the exact code "ar" switches the whole page to right-to-left. Every other
            // language keeps the default flow direction.
            if(CustomActions.Common.Cache.ApplicationProperties.Language == "ar")
                FlowDirection = FlowDirection.RightToLeft;
        }
        public List<RelatedAccountsGrouping> RelatedUsersList
        {
            // Returns null until a list is assigned, because the registered default is null.
            get { return (List<RelatedAccountsGrouping>)GetValue(RelatedUsersListProperty); }
            set { SetValue(RelatedUsersListProperty, value); }
        }
        public List<string> CountryList
        {
            get { return (List<string>)GetValue(CountryListProperty); }
            set { SetValue(CountryListProperty, value); }
        }
        public string DisplayingChars
        {
            get { return (string)GetValue(DisplayingCharsProperty); }
            set { SetValue(DisplayingCharsProperty, value); }
        }
        public int HeightPopUP
        {
            // Unboxes the stored int. An unset value comes back as the default of 450.
            get { return (int)GetValue(HeightPopUPProperty); }
            set { SetValue(HeightPopUPProperty, value); }
        }
        public bool IsProfileSwitch
        {
            get { return (bool)GetValue(IsProfileSwitchProperty); }
            set { SetValue(IsProfileSwitchProperty, value); }
        }
        public bool IsCountryPicker
        {
            get { return (bool)GetValue(IsCountryPickerProperty); }
            set { SetValue(IsCountryPickerProperty, value); }
        }
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
        public string ActiveAccountFullName
        {
            get { return (string)GetValue(ActiveAccountFullNameProperty); }
            set { SetValue(ActiveAccountFullNameProperty, value); }
        }
        public DelegateCommand<object> SwitchProfileActiveAccountCommand
        {
            get { return (DelegateCommand<object>)GetValue(SwitchProfileActiveAccountCommmandProperty); }
            set { SetValue(SwitchProfileActiveAccountCommmandProperty, value); }
        }
        public DelegateCommand<object> ItemSelectedCommand
        {
            get { return (DelegateCommand<object>)GetValue(ItemSelectedCommandProperty); }
            set { SetValue(ItemSelectedCommandProperty, value); }
        }
        public DelegateCommand AddMemberCommand
        {
            get { return (DelegateCommand)GetValue(AddMemberCommandProperty); }
            set { SetValue(AddMemberCommandProperty, value); }
        }
        public RelatedAccountResponseDTO SelectedAccount
        {
            get { return (RelatedAccountResponseDTO)GetValue(SelectedAccountProperty); }
            set { SetValue(SelectedAccountProperty, value); }
        }
        /// <summary>
        /// Records the analytics event first and then awaits the pop, so the handler finishes only
        /// after PopupNavigation has removed the top popup.
        /// </summary>
        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            EventsHelper.TrackEvent("SwitchAccount_XClose_Clicked");
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }
        void TransparentBackGroundGridClicked(object sender, EventArgs e)
        {
            // A tap on the background also pops the top popup, but it records no event and does
            // not await the pop.
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }
    }
}
