/*
 * Implements a bottom sheet over a backdrop. When the binding context changes, the content starts
 * SheetHeight + 60 below its layout position. OpenSheet shows the sheet, fades the backdrop to 0.4
 * and slides Sheet to openPosition; CloseSheet fades the backdrop out, slides the pan content back
 * and disables input. While panning, only downward drags move the content, and on release the last
 * offset is compared with 55% of SheetHeight to choose one of those two methods.
 */
using PHR_MVVM.CustomControls;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SheetContainer : ContentView
    {
        /// <summary>
        /// Both open and close methods set IsOpen, and the two-way binding mode carries that back
        /// to the bound source; the CLR setter also raises one extra PropertyChanged after
        /// SetValue.
        /// </summary>
        public static BindableProperty IsOpenProperty = BindableProperty.Create(propertyName: "IsOpen", returnType: typeof(bool), declaringType: typeof(SheetContainer), defaultValue: default(bool), defaultBindingMode: BindingMode.TwoWay);
        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); OnPropertyChanged("IsOpen"); }
        }
        public static BindableProperty BoxViewBackGroundProperty = BindableProperty.Create(propertyName: "BoxViewBackGround", returnType: typeof(Color), declaringType: typeof(SheetContainer), defaultValue: Color.Black, defaultBindingMode: BindingMode.TwoWay);
        public Color BoxViewBackGround
        {
            get { return (Color)GetValue(BoxViewBackGroundProperty); }
            set { SetValue(BoxViewBackGroundProperty, value); OnPropertyChanged("BoxViewBackGround"); }
        }
        public static BindableProperty SheetBackGroundProperty = BindableProperty.Create(propertyName: "SheetBackGround", returnType: typeof(Color), declaringType: typeof(SheetContainer), defaultValue: Color.White, defaultBindingMode: BindingMode.TwoWay);
        public Color SheetBackGround
        {
            get { return (Color)GetValue(SheetBackGroundProperty); }
            set { SetValue(SheetBackGroundProperty, value); OnPropertyChanged("SheetBackGround"); }
        }
        /// <summary>
        /// With the default 0, the closed offset is 60 and the snap midpoint is 0, so a release
        /// opens the sheet only after an upward drag.
        /// </summary>
        public static BindableProperty SheetHeightProperty = BindableProperty.Create(propertyName: "SheetHeight", returnType: typeof(double), declaringType: typeof(SheetContainer), defaultValue: default(double), defaultBindingMode: BindingMode.TwoWay);
        public double SheetHeight
        {
            get { return (double)GetValue(SheetHeightProperty); }
            set { SetValue(SheetHeightProperty, value); OnPropertyChanged("SheetHeight"); }
        }
        public static BindableProperty SheetContentProperty = BindableProperty.Create(propertyName: "SheetContent", returnType: typeof(View), declaringType: typeof(SheetContainer), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);
        public View SheetContent
        {
            get { return (View)GetValue(SheetContentProperty); }
            set { SetValue(SheetContentProperty, value); OnPropertyChanged("SheetContent"); }
        }

        public SheetContainer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The offset uses whatever SheetHeight holds at this moment, and a later change does not
        /// move it. With SheetHeight 400 the content starts at TranslationY 460, the same spot
        /// CloseSheet animates to.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            //Set initial position of the sheet
            PanContainerRef.Content.TranslationY = SheetHeight + 60;
        }

        /// <summary>
        /// Last TotalY seen while the pan was running; the Completed branch reads this rather than
        /// its own event's offset.
        /// </summary>
        private double currentPosition;
        uint duration = 250;
        /// <summary>
        /// TranslationY of the open sheet: 20 on Android, 60 elsewhere; downward drags add to it.
        /// </summary>
        double openPosition = DeviceInfo.Platform == DevicePlatform.Android ? 20 : 60;


        public async void PanGestureRecognizer_PanUpdated(object sender, PanUpdatedEventArgs e)
        {
            if (e.StatusType == GestureStatus.Running)
            {
                currentPosition = e.TotalY;
                // Upward drags leave the content where it is, yet their negative offset is still
                // stored, so releasing after one snaps the sheet open.
                if (e.TotalY > 0)
                {
                    //Move the bottom sheet down as we pan
                    PanContainerRef.Content.TranslationY = openPosition + e.TotalY;
                }
            }
            else if (e.StatusType == GestureStatus.Completed)
            {
                // Example: SheetHeight 400 gives a midpoint of 220; a 150 drag reopens the sheet,
                // and a 300 drag closes it.
                var midpoint = SheetHeight * (55.0 / 100);
                //Decide which point to snap to
                if (currentPosition < midpoint)
                    await OpenSheet();
                else
                    CloseSheet();
            }
        }
        /// <summary>
        /// Visibility and IsOpen change before the animations, while input is re-enabled only after
        /// both animations finish.
        /// </summary>
        public async Task OpenSheet()
        {
            BottomSheetRef.IsVisible = true;
            IsOpen = true;
            await Task.WhenAll(
                Backdrop.FadeTo(0.4, duration),
                Sheet.TranslateTo(0, openPosition, duration, Easing.SinIn));

            BottomSheetRef.InputTransparent =Backdrop.InputTransparent = false;
        }

        /// <summary>
        /// The animations are not awaited, so input, visibility and IsOpen switch at once while the
        /// fade and slide are just starting.
        /// </summary>
        public void CloseSheet()
        {
            Backdrop.FadeTo(0, duration);
            PanContainerRef.Content.TranslateTo(0, SheetHeight + 60, duration, Easing.SinIn);
            BottomSheetRef.InputTransparent = Backdrop.InputTransparent = true;
            BottomSheetRef.IsVisible = false;
            IsOpen = false;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            CloseSheet();
        }
    }
}
