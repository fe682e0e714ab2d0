/*
 * Defines a popup page that shows a status message (icon, title, message and an optional button)
 * and an optional list of steps, all set through one-way bindable properties with fixed defaults.
 * The tap handlers forward taps on the background, the close button and the state button to public
 * events, and the back button goes to a bindable command when one is set. Assigning a non-empty
 * steps collection makes the steps section visible. The constructor mirrors the list layout for
 * the "ar" language setting. A paint handler draws a dashed gray rule across the top of a
 * SkiaSharp canvas.
 */
using CustomActions.Common.Cache;
using PHR_MVVM.CustomControls;
using PHR_MVVM.Theme;
using PHR_MVVM.ViewModels;
using Prism.Navigation;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Animations;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Commands;

namespace PHR_MVVM.CustomComponents.Popups.XStatePopUp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    /// <summary>
    /// Create XStatePopUp object
    /// </summary>
    public partial class XStatePopUp : Rg.Plugins.Popup.Pages.PopupPage
	{
        #region public event handlers
        /// <summary>
        /// Occurs when BackGround Area is clicked
        /// </summary>
        public event EventHandler PopUpBackGroundClicked;
		/// <summary>
		/// Holds a command for background taps; BG_Tapped below raises only PopUpBackGroundClicked
		/// and does not execute this command.
		/// </summary>
		public static BindableProperty PopUpBackGroundCommandProperty = BindableProperty.Create(propertyName: nameof(PopUpBackGroundCommand), returnType: typeof(ICommand), declaringType: typeof(XPopUpMsg), defaultValue: default(ICommand), defaultBindingMode: BindingMode.OneWay);

        public ICommand PopUpBackGroundCommand
        {
            get => (ICommand)GetValue(PopUpBackGroundCommandProperty);
            set => SetValue(PopUpBackGroundCommandProperty, value);
        }

        /// <summary>
        /// Occurs when closebutton is clicked
        /// </summary>
        public event EventHandler PopUpCloseBtnClicked;
        /// <summary>
        /// Defaults to false, so a close button is off unless a caller sets this; CloseBtnTapped
        /// raises PopUpCloseBtnClicked regardless of this value.
        /// </summary>
        public static BindableProperty PopUpHasCloseBtnProperty = BindableProperty.Create(propertyName: nameof(PopUpHasCloseBtn), returnType: typeof(bool), declaringType: typeof(XStatePopUp), defaultValue: default(bool), defaultBindingMode: BindingMode.OneWay);

        public bool PopUpHasCloseBtn
        {
            get => (bool)GetValue(PopUpHasCloseBtnProperty);
            set => SetValue(PopUpHasCloseBtnProperty, value);
        }

        public static BindableProperty PopUpCloseBtnCommandProperty = BindableProperty.Create(propertyName: nameof(PopUpCloseBtnCommand), returnType: typeof(ICommand), declaringType: typeof(XPopUpMsg), defaultValue: default(ICommand), defaultBindingMode: BindingMode.OneWay);

        public ICommand PopUpCloseBtnCommand
        {
            get => (ICommand)GetValue(PopUpCloseBtnCommandProperty);
            set => SetValue(PopUpCloseBtnCommandProperty, value);
        }

        /// <summary>
        /// Both this property and PopUpStateIconCode default to FACodes.Check, so a popup created
        /// without either set shows the same value in both.
        /// </summary>
        public static BindableProperty PopUpStateIconProperty = BindableProperty.Create(propertyName: nameof(PopUpStateIcon), returnType: typeof(string), declaringType: typeof(XStatePopUp), defaultValue: FACodes.Check, defaultBindingMode: BindingMode.OneWay);

        public string PopUpStateIcon
        {
            get => (string)GetValue(PopUpStateIconProperty);
            set => SetValue(PopUpStateIconProperty, value);
        }

        public static BindableProperty PopupBackgroundColorProperty = BindableProperty.Create(propertyName: nameof(PopupBackgroundColor), returnType: typeof(Color), declaringType: typeof(XStatePopUp), defaultValue: Color.White, defaultBindingMode: BindingMode.OneWay);

        public Color PopupBackgroundColor
        {
            get => (Color)GetValue(PopupBackgroundColorProperty);
            set => SetValue(PopupBackgroundColorProperty, value);
        }

        public static BindableProperty PopUpStateIconColorProperty = BindableProperty.Create(propertyName: nameof(PopUpStateIconColor), returnType: typeof(Color), declaringType: typeof(XStatePopUp), defaultValue: Color.White, defaultBindingMode: BindingMode.OneWay);

        public Color PopUpStateIconColor
        {
            get => (Color)GetValue(PopUpStateIconColorProperty);
            set => SetValue(PopUpStateIconColorProperty, value);
        }

        /// <summary>
        /// Defaults to gray, while the icon and background colors above default to white.
        /// </summary>
        public static BindableProperty PopUpStateColorProperty = BindableProperty.Create(propertyName: nameof(PopUpStateColor), returnType: typeof(Color), declaringType: typeof(XStatePopUp), defaultValue: Color.Gray, defaultBindingMode: BindingMode.OneWay);

        public Color PopUpStateColor
        {
            get => (Color)GetValue(PopUpStateColorProperty);
            set => SetValue(PopUpStateColorProperty, value);
        }

        /// <summary>
        /// The title, message and button label default to fixed placeholder text, so a caller that
        /// leaves them unset sees that text rather than an empty string.
        /// </summary>
        public static BindableProperty PopUpStateTitleProperty = BindableProperty.Create(propertyName: nameof(PopUpStateTitle), returnType: typeof(string), declaringType: typeof(XStatePopUp), defaultValue: "Default Title", defaultBindingMode: BindingMode.OneWay);

        public string PopUpStateTitle
        {
            get => (string)GetValue(PopUpStateTitleProperty);
            set => SetValue(PopUpStateTitleProperty, value);
        }

        public static BindableProperty PopUpStateMsgProperty = BindableProperty.Create(propertyName: nameof(PopUpStateMsg), returnType: typeof(string), declaringType: typeof(XStatePopUp), defaultValue: "Default Msg", defaultBindingMode: BindingMode.OneWay);

        public string PopUpStateMsg
        {
            get => (string)GetValue(PopUpStateMsgProperty);
            set => SetValue(PopUpStateMsgProperty, value);
        }

        /// <summary>
        /// Raised by XPopUpStateBtnTapped; like the other events, it passes along the original
        /// sender and arguments.
        /// </summary>
        public event EventHandler PopUpStateBtnClicked;
        public static BindableProperty PopUpStateBtnLabelProperty = BindableProperty.Create(propertyName: nameof(PopUpStateBtnLabel), returnType: typeof(string), declaringType: typeof(XStatePopUp), defaultValue: "Button Label", defaultBindingMode: BindingMode.OneWay);

        public string PopUpStateBtnLabel
        {
            get => (string)GetValue(PopUpStateBtnLabelProperty);
            set => SetValue(PopUpStateBtnLabelProperty, value);
        }
        /// <summary>
        /// The property is registered under the name XPopUpStateHasBtn and is read and written
        /// through the CLR property of that name; it defaults to true, so the state button is
        /// enabled unless a caller turns it off.
        /// </summary>
        public static BindableProperty PopUpHasOkBtnProperty = BindableProperty.Create(propertyName: nameof(XPopUpStateHasBtn), returnType: typeof(bool), declaringType: typeof(XStatePopUp), defaultValue: true, defaultBindingMode: BindingMode.OneWay);

        public bool XPopUpStateHasBtn
        {
            get => (bool)GetValue(PopUpHasOkBtnProperty);
            set => SetValue(PopUpHasOkBtnProperty, value);
        }
        public static BindableProperty PopUpStateIconCodeProperty = BindableProperty.Create(propertyName: nameof(PopUpStateIconCode), returnType: typeof(string), declaringType: typeof(XStatePopUp), defaultValue: FACodes.Check, defaultBindingMode: BindingMode.OneWay);

        public string PopUpStateIconCode
        {
            get => (string)GetValue(PopUpStateIconCodeProperty);
            set => SetValue(PopUpStateIconCodeProperty, value);
        }

        public static BindableProperty TextColorOfIconProperty = BindableProperty.Create(propertyName: nameof(TextColorOfIcon), returnType: typeof(Color), declaringType: typeof(XStatePopUp), defaultValue: Color.White, defaultBindingMode: BindingMode.OneWay);

        public Color TextColorOfIcon
        {
            get => (Color)GetValue(TextColorOfIconProperty);
            set => SetValue(TextColorOfIconProperty, value);
        }

        public static BindableProperty TitleTextColorProperty = BindableProperty.Create(propertyName: nameof(TitleTextColor), returnType: typeof(Color), declaringType: typeof(XStatePopUp), defaultValue: Color.Black, defaultBindingMode: BindingMode.OneWay);

        public Color TitleTextColor
        {
            get => (Color)GetValue(TitleTextColorProperty);
            set => SetValue(TitleTextColorProperty, value);
        }
        /// <summary>
        /// Icon and title sizes are ints with defaults of 50 and 30; the unit depends on whatever
        /// consumes the binding.
        /// </summary>
        public static BindableProperty FontSizeOfIconProperty = BindableProperty.Create(propertyName: nameof(FontSizeOfIcon), returnType: typeof(int), declaringType: typeof(XStatePopUp), defaultValue: 50, defaultBindingMode: BindingMode.OneWay);

        public int FontSizeOfIcon
        {
            get => (int)GetValue(FontSizeOfIconProperty);
            set => SetValue(FontSizeOfIconProperty, value);
        }
        public static BindableProperty TitleFontSizeProperty = BindableProperty.Create(propertyName: nameof(TitleFontSize), returnType: typeof(int), declaringType: typeof(XStatePopUp), defaultValue: 30, defaultBindingMode: BindingMode.OneWay);

        public int TitleFontSize
        {
            get => (int)GetValue(TitleFontSizeProperty);
            set => SetValue(TitleFontSizeProperty, value);
        }

        /// <summary>
        /// Holds a command for the state button; XPopUpStateBtnTapped raises only the
        /// PopUpStateBtnClicked event and does not execute it.
        /// </summary>
        public static BindableProperty PopUpStateBtnCommandProperty = BindableProperty.Create(propertyName: nameof(PopUpStateBtnCommand), returnType: typeof(ICommand), declaringType: typeof(XPopUpMsg), defaultValue: default(ICommand), defaultBindingMode: BindingMode.OneWay);

        public ICommand PopUpStateBtnCommand
        {
            get => (ICommand)GetValue(PopUpStateBtnCommandProperty);
            set => SetValue(PopUpStateBtnCommandProperty, value);
        }

        public static BindableProperty StepsTitleProperty = BindableProperty.Create(propertyName: nameof(StepsTitle), returnType: typeof(string), declaringType: typeof(XStatePopUp), defaultValue: "Default Title", defaultBindingMode: BindingMode.OneWay);

        public string StepsTitle
        {
            get => (string)GetValue(StepsTitleProperty);
            set => SetValue(StepsTitleProperty, value);
        }
        /// <summary>
        /// The items feed the steps grid, whose template binds Icon and labels each StepModel with
        /// its StepOrder and Title. Other items leave their image and label empty.
        /// </summary>
        public static readonly BindableProperty StepsItemSourceProperty = BindableProperty.Create(propertyName: "StepsItemSource",
            returnType: typeof(IEnumerable),
            declaringType: typeof(XStatePopUp),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay, propertyChanged: OptionsSourcePropertyChanged);

        public IEnumerable StepsItemSource
        {
            get => (IEnumerable)GetValue(StepsItemSourceProperty);
            set
            {
                SetValue(StepsItemSourceProperty, value);
            }
        }

        /// <summary>
        /// Options the source property changed.
        /// </summary>
        /// <param name="bindable">Bindable.</param>
        /// <param name="oldValue">Old value.</param>
        /// <param name="newValue">New value.</param>
        static void OptionsSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The cast is not checked, since this callback is registered only on a property
            // declared by XStatePopUp.
            XStatePopUp XStatePopUp = bindable as XStatePopUp;

            // A null value leaves the section as it was; the section is shown here but never
            // hidden again, even when the collection later becomes null or empty.
            if (newValue != null)
            {
                // Copies the whole sequence into a list just to count it, so the items are
                // enumerated once on each assignment; for example, a list of three steps gives 3
                // and shows the section, while an empty list gives 0 and changes nothing.
                if (((IEnumerable)newValue).Cast<object>().ToList().Count > 0)
                {
                    // XPopUpStateSection is a named element created by InitializeComponent, so
                    // this only works once the constructor has run.
                    XStatePopUp.XPopUpStateSection.IsVisible = true;
                }
            }
        }
        /// <summary>
        /// Unlike the other properties, this uses the default binding mode and a null default, and
        /// it is typed to a Prism DelegateCommand taking an object parameter.
        /// </summary>
        public static readonly BindableProperty PopUpBackButtonCommandProperty
    = BindableProperty.Create(nameof(PopUpBackButtonCommand), typeof(DelegateCommand<object>), typeof(PopupDialog));
        public DelegateCommand<object> PopUpBackButtonCommand
        {
            get
            {
                return (DelegateCommand<object>)GetValue(PopUpBackButtonCommandProperty);
            }
            set
            {
                SetValue(PopUpBackButtonCommandProperty, value);
            }
        }
        #endregion
        /// <summary>
        /// Create a state pop-up object
        /// </summary>

        public XStatePopUp() {
			// Must run first, because it creates the named elements such as collectionview that
			// the next line and the property-changed callback use.
			InitializeComponent ();
            // The direction is chosen once, at construction, from the cached language value; a
            // language change after the popup is built does not update this list.
            collectionview.FlowDirection = ApplicationProperties.Language == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
        }

        /// <summary>
        /// The null-conditional call means a tap with no subscriber is simply ignored.
        /// </summary>
        private void BG_Tapped(object sender, EventArgs e)
        {
            PopUpBackGroundClicked?.Invoke(sender, e);
        }
        private void CloseBtnTapped(object sender, EventArgs e)
        {
            PopUpCloseBtnClicked?.Invoke(sender, e);
        }

        private void XPopUpStateBtnTapped(object sender, EventArgs e)
        {
            PopUpStateBtnClicked?.Invoke(sender, e);
        }

        /// <summary>
        /// Runs when the hardware or system back button is pressed while this popup page is active.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // When no command is bound, the base behavior of the popup page is used instead.
            if (PopUpBackButtonCommand != null)
            {
                // Passes the popup itself as the parameter, so the command can act on this page;
                // CanExecute is not checked first.
                PopUpBackButtonCommand.Execute(this);
                // Returning true tells the platform the back press was handled, so the default
                // back behavior does not also run.
                return true;
            }
            return base.OnBackButtonPressed();
        }
        /// <summary>
        /// Redraws the whole canvas on every paint request, so the result depends only on the
        /// current surface size.
        /// </summary>
        void OnCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            SKImageInfo info = args.Info;
            SKSurface surface = args.Surface;
            SKCanvas canvas = surface.Canvas;

            // Clears to transparent before drawing so that earlier paints do not show through.
            canvas.Clear();

            // A 5-unit stroke centered on y = 0 falls half outside the canvas, so about 2.5 pixels
            // of the line are visible along the top edge.
            SKPaint paint = new SKPaint
            {
                Style = SKPaintStyle.Stroke,
                Color = SKColors.LightGray,
                StrokeWidth = 5,
                StrokeCap = SKStrokeCap.Butt,
                PathEffect = SKPathEffect.CreateDash(new float[] { 15, 15 }, 20)
            };

            // A single straight segment from the top-left corner to the top-right corner, with
            // info.Width in pixels, so the rule spans the full canvas width at any size.
            SKPath path = new SKPath();
            path.MoveTo(0, 0);
            path.LineTo(info.Width, 0);
            // Draws only the stroke, since the paint style is Stroke, so the path encloses no
            // fill.
            canvas.DrawPath(path, paint);
        }
    }
}
