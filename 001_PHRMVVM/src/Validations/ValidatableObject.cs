/*
 * Wraps a bindable value together with a list of rules. Validate checks Value against every rule,
 * keeps the messages of the failing rules in Errors, and sets IsValid and ErrorMsg from them. Each
 * Value set raises "Value" and calls the optional callBack passed to the constructor. With
 * CleanOnChange, a Value set also resets IsValid to true, but Errors and ErrorMsg keep their
 * contents until the next Validate.
 */
using PHR_MVVM.Business.Enums;
using PHR_MVVM.Business.Validations;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PHR_MVVM.Validations
{
    public class ValidatableObject<T> : BindableBase, IValidatable<T>
    {
        public List<IValidationRule<T>> Validations { get; } = new List<IValidationRule<T>>();
        public List<string> Errors { get; set; } = new List<string>();

        

        /// <summary>
        /// A plain auto-property without change notification. It stays false until the first
        /// Validate or a cleaning Value set.
        /// </summary>
        public bool IsValid { get; set; }
        public bool CleanOnChange { get; set; }


        T _value;
        public T Value
        {
            get => _value;
            set
            {
               
                _value = value;
                if (CleanOnChange == true)
                {
                    IsValid = true;
                }
                RaisePropertyChanged("Value");
                callBack?.Invoke();
            }
        }

        
        private string errorMsg=string.Empty;
        public string ErrorMsg
        {
            get => errorMsg;
            set => SetProperty(ref errorMsg, value);
        }

        int errorState;
        public int ErrorState
        {
            get => errorState;
            set => SetProperty(ref errorState, value);
        }

        public ValidationStatus State { get; set; }
        readonly Action callBack;

        public ValidatableObject(Action callBack = null)
        {
            this.callBack = callBack;
        }


        public bool Validate()
        {
            Errors.Clear();
            var enumerable = Validations.Where(v => !v.Check(Value)).Select(v => v.ValidationMessage);

            Errors = enumerable.ToList();

            IsValid = !Errors.Any();

            // With rules A and B where only B fails, Errors is [B's message], IsValid is false,
            // and ErrorMsg is B's message. With no rules at all, the result is true and ErrorMsg
            // is empty.
            ErrorMsg = IsValid ? string.Empty : Errors[0];
            return this.IsValid;
        }

        public override string ToString()
        {
            return $"{Value}";
        }

    }
}
