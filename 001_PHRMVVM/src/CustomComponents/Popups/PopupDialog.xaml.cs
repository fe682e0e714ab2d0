/*
 * A message popup built on the popup plugin's PopupPage, with bindable title, body, button texts,
 * button commands, visibility flags and height for pages to bind or set. A public constructor
 * loads this class's own markup, while the protected one lets a derived dialog skip it and load
 * its own. Arabic as the app language switches the popup to right-to-left after the markup is
 * loaded. Hardware back presses go to an optional back command, passing the popup itself, before
 * any default closing happens.
 */
using Prism.Commands;
using Rg.Plugins.Popup.Pages;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents.Popups
{
    /// <summary>
    /// Message popup with a title, a body and up to two buttons (cancel and action).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupDialog : PopupPage
    {
        public static readonly BindableProperty PopupDialogTitleProperty =
            BindableProperty.Create(nameof(PopupDialogTitle), typeof(string), typeof(PopupDialog), string.Empty);
        public string PopupDialogTitle
        {
            get { return (string)GetValue(PopupDialogTitleProperty); }
            set { SetValue(PopupDialogTitleProperty, value); }
        }

        public static readonly BindableProperty MsgBodyProperty =
            BindableProperty.Create(nameof(MsgBody), typeof(string), typeof(PopupDialog), string.Empty);
        public string MsgBody
        {
            get { return (string)GetValue(MsgBodyProperty); }
            set { SetValue(MsgBodyProperty, value); }
        }

        public static readonly BindableProperty CancelButtonTextProperty =
            BindableProperty.Create(nameof(CancelButtonText), typeof(string), typeof(PopupDialog), string.Empty);
        public string CancelButtonText
        {
            get { return (string)GetValue(CancelButtonTextProperty); }
            set { SetValue(CancelButtonTextProperty, value); }
        }

        public static readonly BindableProperty ActionButtonTextProperty =
            BindableProperty.Create(nameof(ActionButtonText), typeof(string), typeof(PopupDialog), string.Empty);
        public string ActionButtonText
        {
            get { return (string)GetValue(ActionButtonTextProperty); }
            set { SetValue(ActionButtonTextProperty, value); }
        }

        /// <summary>
        /// No default value, so the cancel command is null until a page sets or binds one.
        /// </summary>
        public static readonly BindableProperty CancelButtonCommandProperty =
            BindableProperty.Create(nameof(CancelButtonCommand), typeof(ICommand), typeof(PopupDialog));
        public ICommand CancelButtonCommand
        {
            get { return (ICommand)GetValue(CancelButtonCommandProperty); }
            set { SetValue(CancelButtonCommandProperty, value); }
        }

        public static readonly BindableProperty ActionButtonCommandProperty =
            BindableProperty.Create(nameof(ActionButtonCommand), typeof(ICommand), typeof(PopupDialog));
        public ICommand ActionButtonCommand
        {
            get { return (ICommand)GetValue(ActionButtonCommandProperty); }
            set { SetValue(ActionButtonCommandProperty, value); }
        }

        /// <summary>
        /// Typed as DelegateCommand&lt;object&gt; rather than ICommand; OnBackButtonPressed gives
        /// it this popup as its parameter, so the command knows which popup to close.
        /// </summary>
        public static readonly BindableProperty PopUpBackButtonCommandProperty =
            BindableProperty.Create(nameof(PopUpBackButtonCommand), typeof(DelegateCommand<object>), typeof(PopupDialog));
        public DelegateCommand<object> PopUpBackButtonCommand
        {
            get { return (DelegateCommand<object>)GetValue(PopUpBackButtonCommandProperty); }
            set { SetValue(PopUpBackButtonCommandProperty, value); }
        }

        /// <summary>
        /// Both buttons default to shown (true) and the corner image to hidden (false), so a page
        /// only sets the flags it wants to turn around.
        /// </summary>
        public static readonly BindableProperty HasActionButtonProperty =
            BindableProperty.Create(nameof(HasActionButton), typeof(bool), typeof(PopupDialog), true);
        public bool HasActionButton
        {
            get { return (bool)GetValue(HasActionButtonProperty); }
            set { SetValue(HasActionButtonProperty, value); }
        }

        public static readonly BindableProperty HasCancelButtonProperty =
            BindableProperty.Create(nameof(HasCancelButton), typeof(bool), typeof(PopupDialog), true);
        public bool HasCancelButton
        {
            get { return (bool)GetValue(HasCancelButtonProperty); }
            set { SetValue(HasCancelButtonProperty, value); }
        }

        public static readonly BindableProperty IsCornerImageVisibleProperty =
            BindableProperty.Create(nameof(IsCornerImageVisible), typeof(bool), typeof(PopupDialog), false);
        public bool IsCornerImageVisible
        {
            get { return (bool)GetValue(IsCornerImageVisibleProperty); }
            set { SetValue(IsCornerImageVisibleProperty, value); }
        }

        /// <summary>-1 lets the dialog take the height of its content.</summary>
        public static readonly BindableProperty PopupHeightProperty =
            BindableProperty.Create(nameof(PopupHeight), typeof(double), typeof(PopupDialog), -1d);
        public double PopupHeight
        {
            get { return (double)GetValue(PopupHeightProperty); }
            set { SetValue(PopupHeightProperty, value); }
        }

        /// <summary>
        /// Chains with false, so a plain PopupDialog always loads this class's markup.
        /// </summary>
        public PopupDialog() : this(withOwnMarkup: false)
        {
        }

        /// <summary>A derived dialog with markup of its own (Update_PopupDialog) loads that instead of this one's.</summary>
        protected PopupDialog(bool withOwnMarkup)
        {
            // Only one set of markup is loaded: a derived dialog passes true and calls its own
            // InitializeComponent, which would otherwise replace this one's content.
            if (!withOwnMarkup)
                InitializeComponent();
            // Runs after the markup is loaded in both paths; any language other than "ar" keeps
            // the default flow direction.
            if (CustomActions.Common.Cache.ApplicationProperties.Language == "ar")
                FlowDirection = FlowDirection.RightToLeft;
        }

        /// <summary>
        /// With a back command set, the back button runs it and the command decides whether to close.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (PopUpBackButtonCommand != null)
            {
                // Passes this popup as the command parameter, so the command can close or keep
                // this very instance.
                PopUpBackButtonCommand.Execute(this);
                // Returning true marks the back press as handled, so the base class doesn't
                // dismiss the popup on its own.
                return true;
            }
            // With no back command set, the base class's default back handling applies.
            return base.OnBackButtonPressed();
        }
    }
}
