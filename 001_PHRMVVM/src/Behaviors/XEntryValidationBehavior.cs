namespace PHR_MVVM.Behaviors
{
    using System.Linq;
    using PHR_MVVM.CustomComponents ;
    using PHR_MVVM.Validations ;
    using Xamarin.Forms;

    /// <summary>
    /// XEntry Validation Behavior.
    /// </summary>
    internal class XEntryValidationBehavior : Behavior<XEntry>
    {
        /// <summary>
        /// ValidationObjProperty.
        /// </summary>
        public static readonly BindableProperty ValidationObjProperty =
            BindableProperty.Create("ValidationObj", typeof(ValidatableObject<string>), typeof(XEntry), defaultValue: default(ValidatableObject<string>), defaultBindingMode:  BindingMode.TwoWay, validateValue: null, propertyChanged: null, propertyChanging: null, coerceValue: null, defaultValueCreator: null);

        /// <summary>
        /// XEntry.
        /// </summary>
        private  XEntry element;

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
        /// <param name="entry">The attached object.</param>
        protected override void OnDetachingFrom(XEntry entry)
        {
            element = null;
            entry._InnerInput.TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(entry);
        }

        /// <summary>
        /// OnEntryTextChanged.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args"><see cref="TextChangedEventArgs" /> instance containing the event data.</param>
        private void OnEntryTextChanged(object sender, TextChangedEventArgs args)
        {
            var errorMsg = string.Empty;

            // ValidationObj must be bound before the first text change, or this line throws.
            ValidationObj.Validate();

               // Errors are joined with " & ", for example ["Required", "Too short"] gives
               // "Required & Too short".
               foreach (string error in this.ValidationObj.Errors)
                {
                    // The last error is found by equality, so a duplicate message earlier in the
                    // list also loses its separator.
                    if (error.Equals(this.ValidationObj.Errors.Last()))
                    {
                        errorMsg += error;
                    }
                    else
                    {
                        errorMsg += error + " & ";
                    }
                }

            // The element must have been set when attaching; the state enum is stored as its int
            // value for the control's visual states.
            this.element.EntryState = (int)this.ValidationObj.State;
            // With no errors the message becomes empty, which clears any earlier error text.
            this.element.EntryStateMsg = errorMsg;
        }
    }
}
