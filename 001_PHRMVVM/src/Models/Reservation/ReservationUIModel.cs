/*
 * Holds the state of one reservation form and the result types of a booking. ReservationUIModel
 * keeps patient, payment, slot, doctor and clinic details, and most of its setters go through
 * BaseModel.SetProperty. The fields the patient edits also give SetProperty a lambda that invokes
 * the optional callBack passed to the constructor, so the owner can react to those edits. UserID,
 * ReservationDateTime and Gender are computed rather than stored. The nested ReservationSMSReturn
 * and the two response classes at the end carry a status, IDs, an SMS message and a step popup
 * model.
 */
namespace PHR_MVVM.Models.Reservation
{
    using System;
    using CustomActions.Common;
    using CustomActions.Common.Cache;
    using CustomActions.Common.Translation.Resx;
    using PHR_MVVM.CustomComponents.Popups.XStatePopUp;
    using PHR_MVVM.Validations;

    public class ReservationUIModel : BaseModel
    {

        /// <summary>
        /// Optional hook taken from the constructor and handed to SetProperty by the patient-facing
        /// setters. It may stay null, which is why every call uses ?.Invoke. Because it is a public
        /// field, it can also be replaced after construction.
        /// </summary>
        public Action callBack;

        private ValidatableObject<string> _firstName;
        /// <summary>
        /// Only assigning a new ValidatableObject passes the callBack lambda to SetProperty.
        /// Changing FirstName.Value on the existing instance never reaches this setter, so it runs
        /// no callBack from here.
        /// </summary>
        public ValidatableObject<string> FirstName
        {
            get => _firstName;

            set => SetProperty(ref _firstName, value, () =>
            {
                this.callBack?.Invoke();
            });
        }

        private ValidatableObject<string> _secondName;
        public ValidatableObject<string> SecondName
        {
            get => _secondName;

            set => SetProperty(ref _secondName, value, () =>
            {
                this.callBack?.Invoke();
            });
        }

        /// <summary>
        /// Plain auto-property: unlike the wrapped fields around it, setting it raises no change
        /// notification and runs no callBack.
        /// </summary>
        public bool isPhone { get; set; }

        private ValidatableObject<string> _countryCode;
        public ValidatableObject<string> CountryCode
        {
            get => _countryCode;

            set => SetProperty(ref _countryCode, value, () =>
            {
                this.callBack?.Invoke();
            });
        }

        /// <summary>
        /// Gender below maps this object's Value to a number, so Value must hold the localized Male
        /// text for the result to be 1.
        /// </summary>
        private ValidatableObject<string> _selectGender;
        public ValidatableObject<string> SelectGender
        {
            get => _selectGender;

            set => SetProperty(ref _selectGender, value, () =>
            {
                this.callBack?.Invoke();
            });
        }

        private ValidatableObject<string> _mobileNumberWithoutCode;
        public ValidatableObject<string> MobileNumberWithoutCode
        {
            get => _mobileNumberWithoutCode;

            set => SetProperty(ref _mobileNumberWithoutCode, value, () =>
            {
                this.callBack?.Invoke();
            });
        }

        /// <summary>
        /// From here on, setters that pass no lambda still notify through SetProperty but never
        /// reach callBack, so street and payment changes do not trigger the owner's hook.
        /// </summary>
        private string _hospitalStreet;
        public string HospitalStreet
        {
            get => _hospitalStreet;

            set => SetProperty(ref _hospitalStreet, value);
        }

        private int _paymentMethod;
        public int PaymentMethod
        {
            get => _paymentMethod;

            set => SetProperty(ref _paymentMethod, value);
        }

        private string _displayingPaymentMethod;
        /// <summary>
        /// Display text for the payment method. The numeric PaymentMethod and the PaymentType enum
        /// are stored separately, and nothing in this class keeps the three in step.
        /// </summary>
        public string DispalyingPaymentMethod
        {
            get => _displayingPaymentMethod;

            set => SetProperty(ref _displayingPaymentMethod, value);
        }

        private PaymentTypeEnum _paymentType;
        public PaymentTypeEnum PaymentType
        {
            get => _paymentType;

            set => SetProperty(ref _paymentType, value);
        }

        /// <summary>
        /// IsFollowUp and IsInsured are the only bools in this class whose setters run callBack.
        /// </summary>
        private bool _isFollowUp;
        public bool IsFollowUp
        {
            get => _isFollowUp;
            set => SetProperty(ref _isFollowUp, value , () =>
            {
                this.callBack?.Invoke();
            });
        }

        private bool _isInsured;
        public bool IsInsured
        {
            get => _isInsured;
            set => SetProperty(ref _isInsured, value, () =>
            {
                this.callBack?.Invoke();
            });
        }

        /// <summary>
        /// Starts null. Assigning a new collection notifies through SetProperty, but adding items
        /// only raises the collection's own change events.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<MediaFileUIModel> _insuredCardImages;
        public System.Collections.ObjectModel.ObservableCollection<MediaFileUIModel> InsuredCardImages
        {
            get => _insuredCardImages;
            set => SetProperty(ref _insuredCardImages, value);
        }

        /// <summary>
        /// Computed on every read: returns ApplicationProperties.ActiveUserID when it is non-null
        /// and ApplicationProperties.UserID otherwise. The empty setter discards any assigned
        /// value.
        /// </summary>
        public string UserID
        {
            get
            {
                return ApplicationProperties.ActiveUserID ?? ApplicationProperties.UserID;
            }
            set
            {

            }
        }


        public DateTime? DateOfBirth { get; set; }


        public long PatternID { get; set; }

        /// <summary>
        /// PatternPrice and PriceAfterPromo are both nullable, and nothing here computes either one
        /// from the other or from PromoCode.
        /// </summary>
        public double? PatternPrice { get; set; }

        public double? PriceAfterPromo { get; set; }

        public bool IsPromocodeApplied { get; set; }

        public string Currency { get; set; }

        public DateTime ReservationDateTo { get; set; }

        public DateTime ReservationDateFrom { get; set; }

        public bool IsArabic { get; set; }

        public long DoctorID { get; set; }

        public int HospitalID { get; set; }

        /// <summary>
        /// Returns DateTime.Now at the moment of each read, so two reads give different values. The
        /// empty setter ignores assignments.
        /// </summary>
        public DateTime ReservationDateTime { get => DateTime.Now; set { } }

        public long CountryId { get; set; }

        /// <summary>
        /// PatientName and VisitType run callBack when set, like the name fields above;
        /// PatientAddress does not.
        /// </summary>
        private string _patientName;
        public string PatientName
        {
            get => _patientName;
            set => SetProperty(ref _patientName, value , () =>
            {
                this.callBack?.Invoke();
            });
        }

        private string _patientAddress;
        public string PatientAddress
        {
            get => _patientAddress;
            set => SetProperty(ref _patientAddress, value);
        }

        public bool IsCashPatient { get; set; }

        public string PatientMobile { get; set; }

        public TimeSpan? SlotEndTime { get; set; }

        public TimeSpan? SlotStartTime { get; set; }

        public int SlotID { get; set; }

        public bool ForSomeoneElse { get; set; }

        public ConsultationTypeEnum ConsultaionType { get; set; }

        private VisitTypeEnum _visitType;
        public VisitTypeEnum VisitType
        {
            get => _visitType;
            set => SetProperty(ref _visitType, value, () =>
            {
                this.callBack?.Invoke();
            });
        }

        public string Email { get; set; }

        public long? ProviderPatientID { get; set; }

        /// <summary>
        /// Read-only mapping: 0 when SelectGender is null, 1 when its Value equals Resource.Male,
        /// and 2 for any other Value, including null or empty. The comparison uses the current
        /// localized Male string, so Value must have been filled from that same resource.
        /// </summary>
        public int Gender
        {
            get
            {
                if (SelectGender != null)
                    return SelectGender.Value == Resource.Male.ToString() ? 1 : 2;
                return 0;
            }
        }

        /// <summary>
        /// Display text for the chosen slot. It is kept apart from SlotID and the TimeSpan start
        /// and end values, and none of these is derived from the others.
        /// </summary>
        private string _selectedSlotString;
        public string SelectedSlotString
        {
            get => _selectedSlotString;
            set => SetProperty(ref _selectedSlotString, value);
        }

        public string PromoCode { get; set; }

        private string _doctorName;
        public string DoctorName
        {
            get => _doctorName;
            set => SetProperty(ref _doctorName, value);
        }

        /// <summary>
        /// Dates and times from here down are stored as preformatted strings. The class never
        /// parses them or relates them to ReservationDateFrom or ReservationDateTo.
        /// </summary>
        private string _endDate;
        public string EndDate
        {
            get => _endDate;
            set => SetProperty(ref _endDate, value);
        }

        private string _startDate;
        public string StartDate
        {
            get => _startDate;
            set => SetProperty(ref _startDate, value);
        }

        private string _patternInstanceDate;
        public string PatternInstanceDate
        {
            get => _patternInstanceDate;
            set => SetProperty(ref _patternInstanceDate, value);
        }

        private string _patternInstanceStartTime;
        public string PatternInstanceStartTime
        {
            get => _patternInstanceStartTime;
            set => SetProperty(ref _patternInstanceStartTime, value);
        }

        private string _patternInstanceEndTime;
        public string PatternInstanceEndTime
        {
            get => _patternInstanceEndTime;
            set => SetProperty(ref _patternInstanceEndTime, value);
        }

        private string _clinicName;
        public string ClinicName
        {
            get => _clinicName;
            set => SetProperty(ref _clinicName, value);
        }

        private string _countryName;
        public string CountryName
        {
            get => _countryName;
            set => SetProperty(ref _countryName, value);
        }

        public string CountryFlag { get; set; }

        public string SupervisoryLevel { get; set; }

        private string _marketingTips;
        public string MarketingTips
        {
            get => _marketingTips;
            set => SetProperty(ref _marketingTips, value);
        }

        private bool _isVisitingDoctor;
        public bool IsVisitingDoctor
        {
            get => _isVisitingDoctor;
            set => SetProperty(ref _isVisitingDoctor, value);
        }

        private string _doctorRole;
        public string DoctorRole
        {
            get => _doctorRole;
            set => SetProperty(ref _doctorRole, value);
        }

        private bool _isPhysical;
        public bool IsPhysical
        {
            get => _isPhysical;
            set => SetProperty(ref _isPhysical, value);
        }

        private DefaultImagesUIModel _doctorDefaultImagesModel;
        public DefaultImagesUIModel DoctorDefaultImagesModel
        {
            get => _doctorDefaultImagesModel;
            set => SetProperty(ref _doctorDefaultImagesModel, value);
        }

        public long? ADSPatternID { get; set; }

        public string BoldFont { get; set; }

        public string RegularFont { get; set; }

        public bool ForIntegration { get; set; }

        public int BusinessUnitID { get; set; }

        public string BusinessUnitPhoneNumber { get; set; }

        public string PatternInstanceFullDate { get; set; }

        public string MainSpeciality { get; set; }

        public int specialityID { get; set; }

        public decimal? DoctorAverageRate { get; set; }

        public string NoRatingUser { get; set; }

        public DefaultImagesUIModel HospitalDefaultImagesModel { get; set; }

        /// <summary>
        /// When callBack is left at its null default, every guarded setter still stores its value
        /// and notifies, but invokes nothing.
        /// </summary>
        public ReservationUIModel(Action callBack = null)
        {
            this.callBack = callBack;
        }

        /// <summary>
        /// Nested result holding SMS text, a step popup model and an integer State; this file does
        /// not interpret any of them.
        /// </summary>
        public class ReservationSMSReturn
        {
            public string SMSMsg { get; set; }

            public PHR_MVVM.CustomComponents.Popups.XStatePopUp.StepPopupUIModel StepsModel
            {
                get; set;
            }

            public int State { get; set; }
        }
    }

    /// <summary>
    /// Result of a slot booking: a status code, a reservation ID, and a nullable slot ID with
    /// nullable start and end times. These times are DateTime here, while ReservationUIModel keeps
    /// slot times as TimeSpan.
    /// </summary>
    public class OPDReservationUIResponse
    {
        public int ReservationStatus { get; set; }
        public long? SlotID { get; set; }
        public DateTime? SlotStartTime { get; set; }
        public DateTime? SlotEndTime { get; set; }

        public string SMSMsg { get; set; }

        public PHR_MVVM.CustomComponents.Popups.XStatePopUp.StepPopupUIModel StepsModel
        {
            get; set;
        }

        public long ReservationID { get; set; }

    }

    /// <summary>
    /// Same shape as the OPD response for status, ID, SMS text and steps, but with TicketNumber and
    /// State in place of the slot fields.
    /// </summary>
    public class QuotaReservationUIResponse
    {
        public int ReservationStatus { get; set; }

        public long ReservationID { get; set; }

        public string TicketNumber { get; set; }

        public string SMSMsg { get; set; }

        public PHR_MVVM.CustomComponents.Popups.XStatePopUp.StepPopupUIModel StepsModel
        {
            get; set;
        }

        public int State
        {
            get; set;
        }
    }
}
