/*
 * Registers the bindable properties through which pages configure the nav bar grid: four numbered
 * items, each with an icon, a click command, a badge flag, an enabled flag and a visible flag,
 * plus a title, gradient start and end colors, a navbar type, and a picker with title, item
 * source, selected index and pick command. Each field is static, so it is registered once for the
 * type, and its default applies to every bar until a binding or setter overrides it.
 */
using Prism.Commands;
using System.Collections.Generic;
using PHR_MVVM.Theme;
using Xamarin.Forms;

namespace PHR_MVVM.CustomComponents.XNavBar
{
    public partial class XNavBar : Grid
    {
        #region xaml property
        /// <summary>
        /// The registered name comes from nameof of the matching property, so renaming that
        /// property keeps the key in step; the icon stays null until set.
        /// </summary>
        public static readonly BindableProperty FirstItem_IconProperty = BindableProperty.Create(nameof(FirstItem_Icon), typeof(string), typeof(XNavBar), null);

        /// <summary>
        /// Defaults to true, so the bar counts as visible unless a page sets it to false.
        /// </summary>
        public static readonly BindableProperty IsNavBarVisibleProperty = BindableProperty.Create(nameof(IsNavBarVisible),typeof(bool),typeof(XNavBar),true);

        /// <summary>
        /// TwoWay lets a value assigned on the control flow back into the bound source as well as
        /// the reverse; the value must be a DelegateCommand&lt;object&gt;.
        /// </summary>
        public static readonly BindableProperty FirstItem_ClickCommandProperty = BindableProperty.Create(nameof(FirstItem_ClickCommand), typeof(DelegateCommand<object>), typeof(XNavBar), null, BindingMode.TwoWay);

        /// <summary>
        /// Badges default off while enabled and visible default on, so an item given only an icon
        /// and command is active and shown.
        /// </summary>
        public static readonly BindableProperty FirstItem_ShowBadgeProperty = BindableProperty.Create(nameof(FirstItem_ShowBadge), typeof(bool), typeof(XNavBar), false);

        public static readonly BindableProperty FirstItem_IsEnabledProperty = BindableProperty.Create(nameof(FirstItem_IsEnabled), typeof(bool), typeof(XNavBar), true);
        public static readonly BindableProperty FirstItem_IsVisibleProperty = BindableProperty.Create(nameof(FirstItem_IsVisible), typeof(bool), typeof(XNavBar), true);

        /// <summary>
        /// The second, third and fourth items repeat the first item's five properties with the same
        /// types, defaults and binding modes.
        /// </summary>
        public static readonly BindableProperty SecoundItem_IconProperty = BindableProperty.Create(nameof(SecoundItem_Icon), typeof(string), typeof(XNavBar), null);

        public static readonly BindableProperty SecoundItem_ClickCommandProperty = BindableProperty.Create(nameof(SecoundItem_ClickCommand), typeof(DelegateCommand<object>), typeof(XNavBar), null, BindingMode.TwoWay);

        public static readonly BindableProperty SecoundItem_ShowBadgeProperty = BindableProperty.Create(nameof(SecoundItem_ShowBadge), typeof(bool), typeof(XNavBar), false);

        public static readonly BindableProperty SecoundItem_IsEnabledProperty = BindableProperty.Create(nameof(SecoundItem_IsEnabled), typeof(bool), typeof(XNavBar), true);
        public static readonly BindableProperty SecoundItem_IsVisibleProperty = BindableProperty.Create(nameof(SecoundItem_IsVisible), typeof(bool), typeof(XNavBar), true);

        public static readonly BindableProperty ThirdItem_IconProperty = BindableProperty.Create(nameof(ThirdItem_Icon), typeof(string), typeof(XNavBar), null);

        public static readonly BindableProperty ThirdItem_ClickCommandProperty = BindableProperty.Create(nameof(ThirdItem_ClickCommand), typeof(DelegateCommand<object>), typeof(XNavBar), null, BindingMode.TwoWay);

        public static readonly BindableProperty ThirdItem_ShowBadgeProperty = BindableProperty.Create(nameof(ThirdItem_ShowBadge), typeof(bool), typeof(XNavBar), false);

        public static readonly BindableProperty ThirdItem_IsEnabledProperty = BindableProperty.Create(nameof(ThirdItem_IsEnabled), typeof(bool), typeof(XNavBar), true);
        public static readonly BindableProperty ThirdItem_IsVisibleProperty = BindableProperty.Create(nameof(ThirdItem_IsVisible), typeof(bool), typeof(XNavBar), true);

        public static readonly BindableProperty FourthItem_IconProperty = BindableProperty.Create(nameof(FourthItem_Icon), typeof(string), typeof(XNavBar), null);

        public static readonly BindableProperty FourthItem_ClickCommandProperty = BindableProperty.Create(nameof(FourthItem_ClickCommand), typeof(DelegateCommand<object>), typeof(XNavBar), null, BindingMode.TwoWay);

        public static readonly BindableProperty FourthItem_ShowBadgeProperty = BindableProperty.Create(nameof(FourthItem_ShowBadge), typeof(bool), typeof(XNavBar), false);

        public static readonly BindableProperty FourthItem_IsEnabledProperty = BindableProperty.Create(nameof(FourthItem_IsEnabled), typeof(bool), typeof(XNavBar), true);
        public static readonly BindableProperty FourthItem_IsVisibleProperty = BindableProperty.Create(nameof(FourthItem_IsVisible), typeof(bool), typeof(XNavBar), true);

        /// <summary>
        /// No default is given, so the title is null rather than empty until bound.
        /// </summary>
        public static readonly BindableProperty TitleTextProperty = BindableProperty.Create(nameof(TitleText), typeof(string), typeof(XNavBar));

        /// <summary>
        /// Both gradient defaults are read from the XConfig instance once, when the static fields
        /// initialise, so later changes to that config do not alter these defaults.
        /// </summary>
        public static readonly BindableProperty StartColorProperty = BindableProperty.Create(nameof(StartColor), typeof(Color), typeof(XNavBar),XConfig.Instasnce.App_Dark_Main);

        public static readonly BindableProperty EndColorProperty = BindableProperty.Create(nameof(EndColor), typeof(Color), typeof(XNavBar), XConfig.Instasnce.App_Light_Main);

        /// <summary>
        /// NavbarTypePropertyChanged runs only when the value actually changes, so it is not called
        /// for the initial "default" or for assigning the value already held.
        /// </summary>
        public static readonly BindableProperty NavbarTypeProperty = BindableProperty.Create(nameof(NavbarType), typeof(string), typeof(XNavBar), "default", propertyChanged: NavbarTypePropertyChanged);


        /// <summary>
        /// Unlike TitleText, the picker title defaults to an empty string.
        /// </summary>
        public static readonly BindableProperty TitlePickerProperty = BindableProperty.Create(nameof(TitlePicker), typeof(string), typeof(XNavBar), string.Empty);

        /// <summary>
        /// The non-generic IEnumerable accepts any collection; the source is null by default.
        /// </summary>
        public static readonly BindableProperty PickerItemSourceProperty = BindableProperty.Create(nameof(PickerItemSource), typeof(System.Collections.IEnumerable), typeof(XNavBar));

        /// <summary>
        /// The default 0 points at the first entry, not the -1 a Xamarin.Forms Picker uses for no
        /// selection.
        /// </summary>
        public static readonly BindableProperty PickerSelectedIndexProperty = BindableProperty.Create(nameof(PickerSelectedIndex), typeof(int), typeof(XNavBar), 0);

        /// <summary>
        /// Typed as plain ICommand, so any command implementation can bind here, unlike the item
        /// click commands.
        /// </summary>
        public static readonly BindableProperty PickedStackCommandProperty = BindableProperty.Create(nameof(PickedStackCommand), typeof(System.Windows.Input.ICommand), typeof(XNavBar), null);
        #endregion
    }
}
