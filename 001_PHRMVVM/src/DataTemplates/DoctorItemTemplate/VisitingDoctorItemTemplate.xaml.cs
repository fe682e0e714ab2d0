/*
 * Renders one visiting-doctor row as a Frame and hands its taps to the hosting page. A tap on the
 * row is forwarded through DT_ItemTapped with the original sender and event args. A tap on the
 * pattern button climbs the visual tree back to this item, wraps the bound DoctorDTO in a
 * HospitalPatternCommandParamter and runs PatternTappedCommand.
 */
using PHR_MVVM.Models.Booking;
using PHR_MVVM.ViewModels.Booking;
using Prism.Commands;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.DataTemplates.DoctorItemTemplate
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisitingDoctorItemTemplate : Frame
    {
        public VisitingDoctorItemTemplate()
        {
            InitializeComponent();
        }

        #region Events

        /// <summary>
        /// Subscribers receive the tapped child control as sender, not this Frame.
        /// </summary>
        public event EventHandler DT_ItemTapped;


        #endregion
        #region Properties

        /// <summary>
        /// Defaults to null; the pattern tap handler calls Execute without a check, so this must be
        /// bound before the button can be tapped.
        /// </summary>
        public DelegateCommand<object> PatternTappedCommand
        {
            get { return (DelegateCommand<object>)GetValue(PatternTappedCommandProperty); }
            set { SetValue(PatternTappedCommandProperty, value); }
        }
        public object PatternTappedCommandParameter
        {
            get { return GetValue(PatternTappedCommandParameterProperty); }
            set { SetValue(PatternTappedCommandParameterProperty, value); }
        }

        /// <summary>
        /// OneWay, so a command set on the page's view model flows into the item but never back.
        /// </summary>
        public static readonly BindableProperty PatternTappedCommandProperty =
           BindableProperty.Create(nameof(PatternTappedCommand), typeof(DelegateCommand<object>), typeof(VisitingDoctorItemTemplate), null,
                              BindingMode.OneWay, null, null, null, null, null);

        public static readonly BindableProperty PatternTappedCommandParameterProperty =
            BindableProperty.Create(nameof(PatternTappedCommandParameter), typeof(object), typeof(VisitingDoctorItemTemplate), null,
                                      BindingMode.OneWay, null, null, null, null, null);

        #endregion
        #region Properties

        public DelegateCommand<object> DT_ItemCommand
        {
            get { return (DelegateCommand<object>)GetValue(DT_ItemCommandProperty); }
            set { SetValue(DT_ItemCommandProperty, value); }
        }
        public object DT_ItemCommandParameter
        {
            get { return GetValue(DT_ItemCommandParameterProperty); }
            set { SetValue(DT_ItemCommandParameterProperty, value); }
        }

        public static readonly BindableProperty DT_ItemCommandProperty =
           BindableProperty.Create(nameof(DT_ItemCommand), typeof(DelegateCommand<object>), typeof(VisitingDoctorItemTemplate), null,
                              BindingMode.OneWay, null, null, null, null, null);

        public static readonly BindableProperty DT_ItemCommandParameterProperty =
            BindableProperty.Create(nameof(DT_ItemCommandParameter), typeof(object), typeof(VisitingDoctorItemTemplate), null,
                                      BindingMode.OneWay, null, null, null, null, null);

        #endregion

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Does nothing when no handler is attached.
            DT_ItemTapped?.Invoke(sender, e);
        }

        private void TapGestureRecognizer_PatternTapped(object sender, EventArgs e)
        {
            // Assumes the Button sits exactly three Parent levels below this item; if the XAML
            // nesting depth changes, the as-cast yields null and the next line throws.
            var doctorlistview = (((sender as Button).Parent).Parent.Parent) as VisitingDoctorItemTemplate;
            // The row's BindingContext must be a DoctorDTO, otherwise this explicit cast throws
            // InvalidCastException.
            HospitalPatternCommandParamter ObjParamters = new HospitalPatternCommandParamter { Doctor = (Business.Models.DTOs.Doctor.DoctorDTO)doctorlistview.BindingContext };
            doctorlistview.PatternTappedCommand.Execute(ObjParamters);
        }
    }
}
