namespace PHR_MVVM.Behaviors
{
    using System;
    using System.Linq;
    using PHR_MVVM.CustomComponents ;
    using PHR_MVVM.Validations ;
    using Xamarin.Forms;

    /// <summary>
    /// XPicker Validation Behavior.
    /// </summary>
    internal class XPickerValidationBehavior : Behavior<XPicker>
    {
        /// <summary>
        /// ValidationObjProperty.
        /// </summary>
        public static readonly BindableProperty ValidationObjProperty =
            BindableProperty.Create("ValidationObj", typeof(ValidatableObject<string>), typeof(XPicker), defaultValue: default(ValidatableObject<string>), defaultBindingMode:  BindingMode.TwoWay, validateValue: null, propertyChanged: null, propertyChanging: null, coerceValue: null, defaultValueCreator: null);

        /// <summary>
        /// XPicker.
        /// </summary>
        private  XPicker element;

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
        protected override void OnDetachingFrom(XPicker picker)
        {
            element = null;
            // Must unhook from the inner picker, the same control the handler is attached to.
            picker._InnerInput.SelectedIndexChanged -= OnSelectedIndexChanged;
            base.OnDetachingFrom(picker);
        }

        /// <summary>
        /// OnSelectedIndexChanged.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args"><see cref="EventArgs" /> instance containing the event data.</param>
        private void OnSelectedIndexChanged(object sender, EventArgs args)
        {
            var errorMsg = string.Empty;
            // Validation runs on each selection change, and ValidationObj must already be bound or
            // this throws.
            ValidationObj.Validate();

              // Errors are joined like the entry behaviour, for example ["A", "B"] gives "A & B";
              // a repeated message earlier in the list loses its separator.
              foreach (string error in this.ValidationObj.Errors)
                {
                    if (error.Equals(this.ValidationObj.Errors.Last()))
                    {
                        errorMsg += error;
                    }
                    else
                    {
                        errorMsg += error + " & ";
                    }
                }

            // The state enum is passed as an int; element must be non-null here, so events must
            // not arrive after detaching.
            this.element.PickerState =  (int)this.ValidationObj.State ;
            // An empty message means no errors, and it clears the previous message.
            this.element.PickerStateMsg = errorMsg;
        }
    }
}
