/*
 * Backs a doctor card view with bindable properties for image, name, rating, number of raters,
 * role, country and marketing tips, plus flags that show the rating section and the tips. Every
 * property goes through a static BindableProperty that is registered with its name as a string
 * literal. The only behaviour is ExpandTips, which toggles the tips label between a three-line and
 * a 22-line limit and swaps the chevron icon to match.
 */
using PHR_MVVM.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Svg.Forms;
using Xamarin.Essentials;
using PHR_MVVM.Theme;

namespace PHR_MVVM.DataTemplates
{
    public partial class DoctorCardItemTemplate : StackLayout
    {
        public DoctorCardItemTemplate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The registered names are string literals that must match the CLR property names, because
        /// change notifications report this string, so renaming a property means updating both.
        /// </summary>
        public static readonly BindableProperty DoctorImageProperty = BindableProperty.Create("DoctorImage", typeof(DefaultImagesUIModel), typeof(DoctorCardItemTemplate), default, BindingMode.OneWay);
        public static readonly BindableProperty DoctorNameProperty = BindableProperty.Create("DoctorName", typeof(string), typeof(DoctorCardItemTemplate), string.Empty, BindingMode.OneWay);
        /// <summary>
        /// This is a nullable decimal with a default of 0.0m, so an unset rating reads as zero
        /// while a binding can still push null; TwoWay mode lets the view write the value back.
        /// </summary>
        public static readonly BindableProperty RateValueProperty = BindableProperty.Create("RateValue", typeof(decimal?), typeof(DoctorCardItemTemplate), 0.0m, BindingMode.TwoWay);
        public static readonly BindableProperty NumberOfRatedUsersProperty = BindableProperty.Create("NumberOfRatedUsers", typeof(string), typeof(DoctorCardItemTemplate), string.Empty, BindingMode.TwoWay);
        public static readonly BindableProperty DoctorRoleProperty = BindableProperty.Create("DoctorRole", typeof(string), typeof(DoctorCardItemTemplate), string.Empty, BindingMode.OneWay);
        public static readonly BindableProperty MarketingTipsProperty = BindableProperty.Create("MarketingTips", typeof(string), typeof(DoctorCardItemTemplate), string.Empty, BindingMode.OneWay);
        /// <summary>
        /// Defaults to true, so the tips show unless a binding turns them off; the rating section
        /// below defaults to hidden instead.
        /// </summary>
        public static readonly BindableProperty IsvisibleMarketingTipsProperty = BindableProperty.Create("IsvisibleMarketingTips", typeof(bool), typeof(DoctorCardItemTemplate), true, BindingMode.OneWay);
        public static readonly BindableProperty ShowExpandIconProperty = BindableProperty.Create("ShowExpandIcon", typeof(string), typeof(DoctorCardItemTemplate), string.Empty, BindingMode.OneWay);
        public static readonly BindableProperty DoctorCountryNameProperty = BindableProperty.Create("DoctorCountryName", typeof(string), typeof(DoctorCardItemTemplate), string.Empty, BindingMode.OneWay);
        public static readonly BindableProperty IsRatingSectionVisibleProperty = BindableProperty.Create("IsRatingSectionVisible", typeof(bool), typeof(DoctorCardItemTemplate), false, BindingMode.OneWay);

        public DefaultImagesUIModel DoctorImage
        {
            get { return (DefaultImagesUIModel)GetValue(DoctorImageProperty); }
            set { SetValue(DoctorImageProperty, value); }
        }

        public string DoctorName
        {
            get { return (string)GetValue(DoctorNameProperty); }
            set { SetValue(DoctorNameProperty, value); }
        }

        public decimal? RateValue
        {
            get { return (decimal?)GetValue(RateValueProperty); }
            set { SetValue(RateValueProperty, value); }
        }

        public string NumberOfRatedUsers
        {
            get { return (string)GetValue(NumberOfRatedUsersProperty); }
            set { SetValue(NumberOfRatedUsersProperty, value); }
        }

        public string DoctorRole
        {
            get { return (string)GetValue(DoctorRoleProperty); }
            set { SetValue(DoctorRoleProperty, value); }
        }

        public string MarketingTips
        {
            get { return (string)GetValue(MarketingTipsProperty); }
            set { SetValue(MarketingTipsProperty, value); }
        }

        public bool IsvisibleMarketingTips
        {
            get { return (bool)GetValue(IsvisibleMarketingTipsProperty); }
            set { SetValue(IsvisibleMarketingTipsProperty, value); }
        }

        public string ShowExpandIcon
        {
            get { return (string)GetValue(ShowExpandIconProperty); }
            set { SetValue(ShowExpandIconProperty, value); }
        }

        public string DoctorCountryName
        {
            get { return (string)GetValue(DoctorCountryNameProperty); }
            set { SetValue(DoctorCountryNameProperty, value); }
        }

        public bool IsRatingSectionVisible
        {
            get { return (bool)GetValue(IsRatingSectionVisibleProperty); }
            set { SetValue(IsRatingSectionVisibleProperty, value); }
        }

        /// <summary>
        /// Decides the new state from the text of the tapped StackLayout's first child, which must
        /// be a Label or the cast throws. For example, when that label shows FACodes.ChevronDown,
        /// the tips expand to 22 lines and ExpandIcon becomes ChevronUp; any other text, ChevronUp
        /// included, collapses them to 3 lines and restores ChevronDown.
        /// </summary>
        private void ExpandTips(object sender, EventArgs e)
        {
            if (((Label)((StackLayout)sender).Children[0]).Text == FACodes.ChevronDown)
            {
                DoctorMarketingTips.MaxLines = 22;
                ExpandIcon.Text = FACodes.ChevronUp;
            }
            else
            {
                DoctorMarketingTips.MaxLines = 3;
                ExpandIcon.Text = FACodes.ChevronDown;
            }
        }


    }
}
