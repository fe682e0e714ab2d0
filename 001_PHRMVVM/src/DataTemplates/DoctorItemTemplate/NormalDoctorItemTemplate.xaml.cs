/*
 * Code-behind for a Frame that renders one doctor entry and exposes command and parameter slots as
 * bindable properties, so a hosting page can bind its view-model commands into the template. Each
 * CLR property only wraps GetValue/SetValue on its static BindableProperty, and that store is what
 * bindings read and write. Taps are forwarded through the DT_ItemTapped event from the gesture
 * handler.
 */
using PHR_MVVM.Business.Models.DTOs;
using PHR_MVVM.Theme;
using Prism.Commands;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.DataTemplates.DoctorItemTemplate
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NormalDoctorItemTemplate : Frame
    {
        public NormalDoctorItemTemplate()
        {
            // Builds the visual tree from the compiled XAML, so it has to run before any named
            // child element is used.
            InitializeComponent();
        }

        /// <summary>
        /// Subscribers get the gesture's own sender and arguments, not this Frame.
        /// </summary>
        public event EventHandler DT_ItemTapped;
        public DelegateCommand<object> HospitalPatternItemCommand
        {
            get
            {
                // The getter casts whatever the binding stored, and it yields null until something
                // is bound because the default value is null.
                return (DelegateCommand<object>)GetValue(HospitalPatternItemCommandProperty);

            }
            set { SetValue(HospitalPatternItemCommandProperty, value); }
        }

        public object HospitalPatternItemCommandParameter
        {
            get
            {
                return GetValue(HospitalPatternItemCommandParameterProperty);

            }
            set { SetValue(HospitalPatternItemCommandParameterProperty, value); }
        }


        public DelegateCommand<object> AddDocToFavCommand
        {
            get
            {
                return (DelegateCommand<object>)GetValue(AddDocToFavCommandProperty);

            }
            set { SetValue(AddDocToFavCommandProperty, value); }
        }

        public DelegateCommand<object> DT_ItemCommand
        {
            get
            {
                return (DelegateCommand<object>)GetValue(DT_ItemCommandProperty);

            }
            set { SetValue(DT_ItemCommandProperty, value); }
        }
        public object DT_ItemCommandParameter
        {
            get
            {
                return GetValue(DT_ItemCommandParameterProperty);

            }
            set { SetValue(DT_ItemCommandParameterProperty, value); }
        }

        /// <summary>
        /// Every property here defaults to null with OneWay binding, so values flow from the
        /// binding source into the template and never back.
        /// </summary>
        public static readonly BindableProperty HospitalPatternItemCommandProperty
          =BindableProperty.Create(nameof(HospitalPatternItemCommand),typeof(DelegateCommand<object>),typeof(NormalDoctorItemTemplate),null,BindingMode.OneWay);

        public static readonly BindableProperty HospitalPatternItemCommandParameterProperty
          = BindableProperty.Create(nameof(HospitalPatternItemCommandParameter), typeof(object),typeof(NormalDoctorItemTemplate), null, BindingMode.OneWay);

        public static readonly BindableProperty AddDocToFavCommandProperty
         = BindableProperty.Create(nameof(AddDocToFavCommand), typeof(DelegateCommand<object>), typeof(NormalDoctorItemTemplate), null, BindingMode.OneWay);


        /// <summary>
        /// The trailing nulls leave out the validation, change and coercion callbacks, so this
        /// registration behaves like the shorter overloads.
        /// </summary>
        public static readonly BindableProperty DT_ItemCommandProperty
            = BindableProperty.Create(nameof(DT_ItemCommand), typeof(DelegateCommand<object>), typeof(NormalDoctorItemTemplate), null, BindingMode.OneWay, null, null, null, null);

        public static readonly BindableProperty DT_ItemCommandParameterProperty
          =BindableProperty.Create(nameof(DT_ItemCommandParameter), typeof(object), typeof(NormalDoctorItemTemplate), null, BindingMode.OneWay);


        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The null-conditional invoke makes a tap with no subscribers do nothing.
            DT_ItemTapped?.Invoke(sender,e);
        }
    }
}
