/*
 * Shows a popup that presents an earned reward with body text and a points value, and closes on a
 * tap. The page is its own binding context, so its XAML binds to Reward and the three bindable
 * properties. The layout switches to right-to-left for Arabic, and the main frame is sized from
 * the cached screen width.
 */
using CustomActions.Common.Cache;
using PHR_MVVM.Models.Gamifications;
using Prism.Commands;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PointsPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Two-way bindable properties with null defaults, so a caller or the XAML can set the
        /// texts after construction.
        /// </summary>
        public static readonly BindableProperty BodyProperty = BindableProperty.Create(nameof(Body), typeof(string), typeof(PointsPopup), null, BindingMode.TwoWay);
        public static readonly BindableProperty EarnedPointsProperty = BindableProperty.Create(nameof(EarnedPoints), typeof(string), typeof(PointsPopup), null, BindingMode.TwoWay);

        public static readonly BindableProperty WhatArePointsCommandProperty = BindableProperty.Create(nameof(WhatArePointsCommand), typeof(DelegateCommand), typeof(PointsPopup), null, BindingMode.TwoWay);

        public EarnedRewardModel Reward { get; set; }
        public PointsPopup(EarnedRewardModel earnedReward)
        {
            // Reward raises no change notification, so it is assigned before BindingContext; later
            // assignments will not refresh the bindings.
            Reward = earnedReward;
            InitializeComponent();
            BindingContext = this;
            if (ApplicationProperties.Language == "ar")
            {
                FlowDirection = Xamarin.Forms.FlowDirection.RightToLeft;
            }
            // The frame takes 80% of the screen width, so a width of 400 gives 320.
            MainFrame.WidthRequest = ApplicationProperties.ScreenWidth * .8;



        }
        public string Body
        {
            get
            {
                return (string)GetValue(BodyProperty);
            }
            set
            {
                SetValue(BodyProperty, value);
            }
        }
        public string EarnedPoints
        {
            get
            {
                return (string)GetValue(EarnedPointsProperty);
            }
            set
            {
                SetValue(EarnedPointsProperty, value);
            }
        }
        public DelegateCommand WhatArePointsCommand
        {
            get
            {
                return (DelegateCommand)GetValue(WhatArePointsCommandProperty);
            }
            set
            {
                SetValue(WhatArePointsCommandProperty, value);
            }
        }
        /// <summary>
        /// Pops the topmost popup with animation.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
