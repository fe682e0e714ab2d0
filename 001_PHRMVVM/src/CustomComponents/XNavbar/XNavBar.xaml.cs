/*
 * Provides a reusable navigation bar, built on a Grid, configured entirely through bindable
 * properties. There are four item slots, each with an icon, a click command, and badge, enabled
 * and visible flags, plus a title, start and end colors, and a picker with items, selected index
 * and command. Each CLR property only forwards to GetValue or SetValue on its BindableProperty, so
 * bindings, styles and change callbacks all go through the property system.
 * NavbarTypePropertyChanged reacts to NavbarType changes by choosing whether the centered title or
 * the picker stack is shown.
 */
using Prism.Commands;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents.XNavBar
{
    public partial class XNavBar : Grid
    {
        /// <summary>
        /// InitializeComponent loads the companion XAML and assigns named elements such as
        /// CenterTitle and PickerStack; NavbarTypePropertyChanged dereferences those, so it depends
        /// on this having run first.
        /// </summary>
        public XNavBar ()
        {
            InitializeComponent ();
        }

        #region FirstItem 
        /// <summary>
        /// The per-item properties below follow one pattern, repeated for each slot: they hold no
        /// state of their own and read or write only their matching BindableProperty.
        /// </summary>
        public string FirstItem_Icon
        {
            get { return (string)GetValue(FirstItem_IconProperty); }
            set { SetValue(FirstItem_IconProperty, value); }
        }

        public bool IsNavBarVisible
        {
            get { return (bool)GetValue(IsNavBarVisibleProperty); }
            set { SetValue(IsNavBarVisibleProperty, value); }
        }

        /// <summary>
        /// The getter casts to DelegateCommand&lt;object&gt;, so a bound command must be that exact
        /// Prism type, unlike PickedStackCommand, which accepts any ICommand.
        /// </summary>
        public DelegateCommand<object> FirstItem_ClickCommand
        {
            get { return (DelegateCommand<object>)GetValue(FirstItem_ClickCommandProperty); }
            set { SetValue(FirstItem_ClickCommandProperty, value); }
        }

        /// <summary>
        /// The getter unboxes to bool, so whatever value the property holds must be a boolean.
        /// </summary>
        public bool FirstItem_ShowBadge
        {
            get { return (bool)GetValue(FirstItem_ShowBadgeProperty); }
            set { SetValue(FirstItem_ShowBadgeProperty, value); }
        }

        public bool FirstItem_IsEnabled
        {
            get { return (bool)GetValue(FirstItem_IsEnabledProperty); }
            set { SetValue(FirstItem_IsEnabledProperty, value); }
        }

        public bool FirstItem_IsVisible
        {
            get { return (bool)GetValue(FirstItem_IsVisibleProperty); }
            set { SetValue(FirstItem_IsVisibleProperty, value); }
        }
        #endregion

        #region SecoundItem
        /// <summary>
        /// The second slot mirrors the first, apart from having no counterpart to IsNavBarVisible.
        /// </summary>
        public string SecoundItem_Icon
        {
            get { return (string)GetValue(SecoundItem_IconProperty); }
            set { SetValue(SecoundItem_IconProperty, value); }
        }

        public DelegateCommand<object> SecoundItem_ClickCommand
        {
            get { return (DelegateCommand<object>)GetValue(SecoundItem_ClickCommandProperty); }
            set { SetValue(SecoundItem_ClickCommandProperty, value); }
        }

        public bool SecoundItem_ShowBadge
        {
            get { return (bool)GetValue(SecoundItem_ShowBadgeProperty); }
            set { SetValue(SecoundItem_ShowBadgeProperty, value); }
        }

        public bool SecoundItem_IsEnabled
        {
            get { return (bool)GetValue(SecoundItem_IsEnabledProperty); }
            set { SetValue(SecoundItem_IsEnabledProperty, value); }
        }

        public bool SecoundItem_IsVisible
        {
            get { return (bool)GetValue(SecoundItem_IsVisibleProperty); }
            set { SetValue(SecoundItem_IsVisibleProperty, value); }
        }
        #endregion

        #region ThirdItem
        public string ThirdItem_Icon
        {
            get { return (string)GetValue(ThirdItem_IconProperty); }
            set { SetValue(ThirdItem_IconProperty, value); }
        }

        public DelegateCommand<object> ThirdItem_ClickCommand
        {
            get { return (DelegateCommand<object>)GetValue(ThirdItem_ClickCommandProperty); }
            set { SetValue(ThirdItem_ClickCommandProperty, value); }
        }

        public bool ThirdItem_ShowBadge
        {
            get { return (bool)GetValue(ThirdItem_ShowBadgeProperty); }
            set { SetValue(ThirdItem_ShowBadgeProperty, value); }
        }

        public bool ThirdItem_IsEnabled
        {
            get { return (bool)GetValue(ThirdItem_IsEnabledProperty); }
            set { SetValue(ThirdItem_IsEnabledProperty, value); }
        }

        public bool ThirdItem_IsVisible
        {
            get { return (bool)GetValue(ThirdItem_IsVisibleProperty); }
            set { SetValue(ThirdItem_IsVisibleProperty, value); }
        }
        #endregion

        #region FourthItem
        /// <summary>
        /// The fourth slot is the last one; the bar exposes no further item properties.
        /// </summary>
        public string FourthItem_Icon
        {
            get { return (string)GetValue(FourthItem_IconProperty); }
            set { SetValue(FourthItem_IconProperty, value); }
        }

        public DelegateCommand<object> FourthItem_ClickCommand
        {
            get { return (DelegateCommand<object>)GetValue(FourthItem_ClickCommandProperty); }
            set { SetValue(FourthItem_ClickCommandProperty, value); }
        }

        public bool FourthItem_ShowBadge
        {
            get { return (bool)GetValue(FourthItem_ShowBadgeProperty); }
            set { SetValue(FourthItem_ShowBadgeProperty, value); }
        }

        public bool FourthItem_IsEnabled
        {
            get { return (bool)GetValue(FourthItem_IsEnabledProperty); }
            set { SetValue(FourthItem_IsEnabledProperty, value); }
        }

        public bool FourthItem_IsVisible
        {
            get { return (bool)GetValue(FourthItem_IsVisibleProperty); }
            set { SetValue(FourthItem_IsVisibleProperty, value); }
        }
        #endregion

        /// <summary>
        /// TitleText is a plain string wrapper; whether it appears depends on NavbarType, which
        /// controls CenterTitle's visibility.
        /// </summary>
        public string TitleText
        {
            get { return (string)GetValue(TitleTextProperty); }
            set { SetValue(TitleTextProperty, value); }
        }
        /// <summary>
        /// Color is a struct, so the getter unboxes and the stored value must be a Color rather
        /// than a string.
        /// </summary>
        public Color StartColor
        {
            get => (Color)GetValue(StartColorProperty);
            set => SetValue(StartColorProperty, value);
        }

        public Color EndColor
        {
            get => (Color)GetValue(EndColorProperty);
            set => SetValue(EndColorProperty, value);
        }

        /// <summary>
        /// This is a static property-changed callback, so it receives the owning control as a
        /// BindableObject and casts it back to XNavBar to reach the named child elements.
        /// </summary>
        static void NavbarTypePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            XNavBar xNav = (XNavBar)bindable;

            // "newValue as string" turns a null or any non-string value into null, which falls
            // through to the default branch. For example, "PickerNav" hides CenterTitle and shows
            // PickerStack, while null or "Default" shows CenterTitle and hides PickerStack.
            switch (newValue as string)
            {
                case "PickerNav":
                    xNav.CenterTitle.IsVisible = false;
                    xNav.PickerStack.IsVisible = true;
                    break;
                // Any value other than "PickerNav" counts as a title-style bar, so exactly one of
                // the two elements is visible after each change.
                default:
                    xNav.PickerStack.IsVisible = false;
                    xNav.CenterTitle.IsVisible = true;
                    break;
            }
        }

        public string NavbarType
        {
            // The getter calls ToString on the stored value instead of casting, so it returns the
            // value's string form.
            get { return GetValue(NavbarTypeProperty).ToString(); }
            set { SetValue(NavbarTypeProperty, value); }
        }

        public string TitlePicker
        {
            get { return (string)GetValue(TitlePickerProperty); }
            set { SetValue(TitlePickerProperty, value); }
        }

        /// <summary>
        /// Typed as a non-generic IEnumerable, so any collection can be supplied as the picker's
        /// items.
        /// </summary>
        public IEnumerable PickerItemSource
        {
            get { return (IEnumerable)GetValue(PickerItemSourceProperty); }
            set { SetValue(PickerItemSourceProperty, value); }
        }

        /// <summary>
        /// The getter unboxes to int, so the stored value must be an integer index.
        /// </summary>
        public int PickerSelectedIndex
        {
            get { return (int)GetValue(PickerSelectedIndexProperty); }
            set { SetValue(PickerSelectedIndexProperty, value); }
        }

        /// <summary>
        /// Declared as the general ICommand, so any command implementation can be bound here, not
        /// only Prism's DelegateCommand.
        /// </summary>
        public System.Windows.Input.ICommand PickedStackCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(PickedStackCommandProperty); }
            set { SetValue(PickedStackCommandProperty, value); }
        }
    }
}
