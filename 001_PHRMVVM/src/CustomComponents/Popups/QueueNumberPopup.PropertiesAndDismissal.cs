/*
 * Defines a popup page that shows a queue-number message with a title, an image, a close button
 * and a view-queue button, all driven by bindable properties. The constructor loads the markup and
 * makes the page its own binding context, so the markup reads these properties directly.
 * Background taps and the hardware back button run BackgroundClickedCommand when one is set.
 * Otherwise a tap pops the top popup and back falls through to the base page. The two flag
 * properties keep their values in static fields, so every instance shares them.
 */
using Rg.Plugins.Popup.Pages;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents.Popups
{
    /// <summary>
    /// QueueNumberPopup is a Custom Popup page component that used for showing a queue number message popup
    /// </summary>
    /// <seealso cref="Rg.Plugins.Popup.Pages.PopupPage" />
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueueNumberPopup : PopupPage
    {
        #region Variables

        //BindableProperty for PopUpImage
        public static BindableProperty PopUpImageSrcProperty = BindableProperty.Create(propertyName: nameof(PopUpImageSrc), returnType: typeof(ImageSource), declaringType: typeof(QueueNumberPopup), defaultBindingMode: BindingMode.TwoWay, propertyChanged: null);

        /// <summary>
        /// Stored in PopUpImageSrcProperty, which has no default, so this is null until a caller or
        /// a binding sets it.
        /// </summary>
        public ImageSource PopUpImageSrc
        {
            get { return (ImageSource)GetValue(PopUpImageSrcProperty); }
            set { SetValue(PopUpImageSrcProperty, value); }
        }

        //BindableProperty for PopUpMsg
        public static BindableProperty PopUpMsgProperty = BindableProperty.Create(propertyName: nameof(PopUpMsg), returnType: typeof(string), defaultValue: string.Empty, declaringType: typeof(QueueNumberPopup), defaultBindingMode: BindingMode.TwoWay, propertyChanged: null);

        /// <summary>
        /// Defaults to string.Empty. Because the default mode is TwoWay, a binding to a view-model
        /// property can also write back to the source.
        /// </summary>
        public string PopUpMsg
        {
            get { return (string)GetValue(PopUpMsgProperty); }
            set { SetValue(PopUpMsgProperty, value); }
        }

        //BindableProperty for PopUpTitle
        public static BindableProperty PopUpTitleProperty = BindableProperty.Create(propertyName: nameof(PopUpTitle), returnType: typeof(string), defaultValue: string.Empty, declaringType: typeof(QueueNumberPopup), defaultBindingMode: BindingMode.TwoWay, propertyChanged: null);

        public string PopUpTitle
        {
            get { return (string)GetValue(PopUpTitleProperty); }
            set { SetValue(PopUpTitleProperty, value); }
        }

        //BindableProperty for CloseBtnText
        public static BindableProperty CloseBtnTextProperty = BindableProperty.Create(propertyName: nameof(CloseBtnText), returnType: typeof(string), defaultValue: string.Empty, declaringType: typeof(QueueNumberPopup), defaultBindingMode: BindingMode.TwoWay, propertyChanged: null);

        public string CloseBtnText
        {
            get { return (string)GetValue(CloseBtnTextProperty); }
            set { SetValue(CloseBtnTextProperty, value); }
        }

        //BindableProperty for PopUpCloseBtnCommand
        public static BindableProperty PopUpCloseBtnCommandProperty = BindableProperty.Create(propertyName: nameof(PopUpCloseBtnCommand), returnType: typeof(ICommand), declaringType: typeof(QueueNumberPopup), defaultBindingMode: BindingMode.TwoWay, propertyChanged: null);

        /// <summary>
        /// Defaults to null. Whatever is bound here is the only thing that runs on the close
        /// button; the page itself does not pop in that path.
        /// </summary>
        public ICommand PopUpCloseBtnCommand
        {
            get { return (ICommand)GetValue(PopUpCloseBtnCommandProperty); }
            set { SetValue(PopUpCloseBtnCommandProperty, value); }
        }

        //BindableProperty for ViewQueueBtnText
        public static BindableProperty ViewQueueBtnTextProperty = BindableProperty.Create(propertyName: nameof(ViewQueueBtnText), returnType: typeof(string), defaultValue: string.Empty, declaringType: typeof(QueueNumberPopup), defaultBindingMode: BindingMode.TwoWay, propertyChanged: null);

        public string ViewQueueBtnText
        {
            get { return (string)GetValue(ViewQueueBtnTextProperty); }
            set { SetValue(ViewQueueBtnTextProperty, value); }
        }

        //BindableProperty for ViewQueueBtnCommand
        public static BindableProperty ViewQueueBtnCommandProperty = BindableProperty.Create(propertyName: nameof(ViewQueueBtnCommand), returnType: typeof(ICommand), declaringType: typeof(QueueNumberPopup), defaultBindingMode: BindingMode.TwoWay, propertyChanged: null);

        /// <summary>
        /// Like PopUpCloseBtnCommand, this defaults to null until a caller or a binding sets it.
        /// </summary>
        public ICommand ViewQueueBtnCommand
        {
            get { return (ICommand)GetValue(ViewQueueBtnCommandProperty); }
            set { SetValue(ViewQueueBtnCommandProperty, value); }
        }

        //Property for ViewQueueBtnVisibility
        private static bool viewQueueBtnVisibility = false;
        /// <summary>
        /// The backing field is static, so setting this on one popup changes the value every other
        /// instance returns. OnPropertyChanged picks up the caller's name,
        /// "ViewQueueBtnVisibility", so this instance's bindings refresh.
        /// </summary>
        public bool ViewQueueBtnVisibility
        {
            get => viewQueueBtnVisibility;
            set
            {
                viewQueueBtnVisibility = value;
                OnPropertyChanged();
            }
        }

        //Property for IsServed
        private static bool isServed = false;
        /// <summary>
        /// Shares a static backing field with all instances, in the same way as
        /// ViewQueueBtnVisibility.
        /// </summary>
        public bool IsServed
        {
            get => isServed;
            set
            {
                isServed = value;
                OnPropertyChanged();
            }
        }

        #endregion
        public QueueNumberPopup()
        {
            InitializeComponent();
            // Pointing the binding context at the page itself lets markup bindings such as
            // PopUpMsg resolve against these properties without a separate view model.
            this.BindingContext = this;
            // Only the exact cached value "ar" switches the layout to right-to-left. Any other
            // value, including null, leaves the default flow direction.
            if (CustomActions.Common.Cache.ApplicationProperties.Language == "ar")
                this.FlowDirection = FlowDirection.RightToLeft;
        }

        #region Events

        //Launch Popup BackgroundClicked event or PopPopUpAsync
        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // A supplied BackgroundClickedCommand replaces the default dismissal, so the command
            // must close the popup itself if closing is wanted. Without a command, PopAsync
            // removes the topmost popup.
            if (BackgroundClickedCommand != null)
                BackgroundClickedCommand.Execute(this);
            else
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }

        //Launch Popup BackgroundClicked event or PopPopUpAsync
        async void BG_Tapped(object sender, EventArgs e)
        {
            // Same branch as TapGestureRecognizer_Tapped, so both tap handlers dismiss the popup
            // in the same way.
            if (BackgroundClickedCommand != null)
                BackgroundClickedCommand.Execute(this);
            else
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }

        //Overrides hardware backbutton functionality
        protected override bool OnBackButtonPressed()
        {
            // With a BackgroundClickedCommand set, back behaves like a background tap. Otherwise
            // the base page decides what happens.
            if (BackgroundClickedCommand != null)
            {
                BackgroundClickedCommand.Execute(this);
                // Returning true marks the back press as handled, so the platform does not run its
                // own back navigation as well.
                return true;
            }
            else
                return base.OnBackButtonPressed();
        }
        #endregion
    }
}
