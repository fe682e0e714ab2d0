/*
 * Holds the form state for reserving an offer. The name and phone fields are ValidatableObject
 * wrappers, and each of their setters, like PatientName's, gives the optional callBack to
 * SetProperty as the change action, so the owner passed to the constructor hears when one of these
 * is replaced. UserId is read live from ApplicationProperties.
 */
using CustomActions.Common.Cache;
using PHR_MVVM.Validations;
using System;

namespace PHR_MVVM.Models.Offer
{
    public class OfferReservationUIModel : BaseModel
    {
        private ValidatableObject<string> _firstName;
        private ValidatableObject<string> _secondName;
        private ValidatableObject<string> _countryCode;
        private ValidatableObject<string> _mobileNumberWithoutCode;
        string _patientName;
        public Action callBack;
        /// <summary>
        /// Only assigning a new wrapper goes through this setter. Editing the value inside the
        /// current wrapper does not reach callBack from here.
        /// </summary>
        public ValidatableObject<string> FirstName
        {
            get
            {
                return _firstName;
            }
            set
            {
                SetProperty(ref _firstName, value, () => callBack?.Invoke());
            }

        }

        public ValidatableObject<string> SecondName
        {
            get { return _secondName; }
            set
            {
                SetProperty(ref _secondName, value, () => callBack?.Invoke());
            }
        }
        public bool isPhone { get; set; }

        public ValidatableObject<string> CountryCode
        {
            get { return _countryCode; }
            set
            {
                SetProperty(ref _countryCode, value, () => callBack?.Invoke());
            }
        }

        public ValidatableObject<string> MobileNumberWithoutCode
        {
            get { return _mobileNumberWithoutCode; }
            set
            {
                SetProperty(ref _mobileNumberWithoutCode, value, () => callBack?.Invoke());
            }
        }

        /// <summary>
        /// Prefers ActiveUserID and falls back to UserID when it is null, and assignments are
        /// discarded.
        /// </summary>
        public string UserId { get => ApplicationProperties.ActiveUserID ?? ApplicationProperties.UserID; set { } }
        
        public int CountryId { get; set; }

        public int OfferId { get; set; }

        public string PatientName
        {
            get
            {
                return _patientName;
            }
            set
            {
                SetProperty(ref _patientName, value, () => callBack?.Invoke());
            }
        }


        public string PatientPhone { get; set; }

        public bool ForSomeoneElse { get; set; }

        public int BusinessUnitID { get; set; }


        /// <summary>
        /// callBack may be left null, because every invocation uses ?. and skips a null callback.
        /// </summary>
        public OfferReservationUIModel(Action callBack = null)
        {
            this.callBack = callBack;
        }
    }
}
