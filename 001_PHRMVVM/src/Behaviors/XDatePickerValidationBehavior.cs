namespace PHR_MVVM.Behaviors
{
    using PHR_MVVM.CustomComponents ;
    using PHR_MVVM.Validations ;
    using Xamarin.Forms;

    /// <summary>
    /// XDatePicker Validation Behavior.
    /// </summary>
    internal class XDatePickerValidationBehavior : Behavior<XDatePicker>
    {
        /// <summary>
        /// ValidationObjProperty.
        /// </summary>
        public static readonly BindableProperty ValidationObjProperty =
            BindableProperty.Create("ValidationObj", typeof(ValidatableObject<string>), typeof(XEntry), defaultValue: default(ValidatableObject<string>), defaultBindingMode:  BindingMode.TwoWay, validateValue: null, propertyChanged: null, propertyChanging: null, coerceValue: null, defaultValueCreator: null);

        /// <summary>
        /// XDatePicker.
        /// </summary>
        private  XDatePicker element;

        /// <summary>
        /// ValidationObj Property.
        /// </summary>
        public ValidatableObject<string> ValidationObj
        {
            get
            {
                return (ValidatableObject<string>)GetValue(ValidationObjProperty);
            }

            set
            {
                SetValue(ValidationObjProperty, value);
            }
        }

        /// <summary>
        /// Implemented to perform actions when the <see cref="T:Xamarin.Forms.Behavior`1" /> is detached from the <see cref="T:Xamarin.Forms.BindableObject" />.
        /// </summary>
        /// <param name="picker">The attached object.</param>
        protected override void OnDetachingFrom(XDatePicker picker)
        {
            // Unhooks from the inner date picker, so the handler must have been attached to that
            // same inner control, or removal does nothing.
            element = null;
            picker._InnerInput.DateSelected -= OnDateSelected;
            // The element is cleared before base detaching, so no later event can reach a released
            // picker.
            base.OnDetachingFrom(picker);
        }

        /// <summary>
        /// OnDateSelected.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e"><see cref="DateChangedEventArgs" /> instance containing the event data.</param>
        private void OnDateSelected(object sender, DateChangedEventArgs e)
        {
        }
    }
}
