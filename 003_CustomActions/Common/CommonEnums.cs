namespace CustomActions.Common
{
    // Values that travel to or from the server are sent as numbers. Names that callers use for
    // the same thing share one value.

    public enum ConsultationTypeEnum
    {
        Physical = 1, InClinic = 1, Clinic = 1, Reservation = 1,
        Online = 2, VideoCall = 2, TeleMedicine = 2,
        Home = 3, ScheduledConsultation = 3,
        Hospital = 4,
        Institution = 5,
        HealthRecommendation = 7,
    }

    public enum VisitTypeEnum
    {
        Unknown = 0,
        NewVisit = 1, First = 1, NewCase = 1, Examination = 1,
        FollowUp = 2, Second = 2,
        VisitingDoctor = 3,
        Callback = 4,
    }

    public enum PaymentTypeEnum { Cash = 1, Insurance = 2, CreditCard = 3 }

    public enum PaymentMethodEnum { Cash = 1, Credit = 2 }

    public enum AppointmetForEnum { Me = 1, ForMe = 1, ForSomeoneElse = 2, ForOther = 2 }

    public enum DidnotAttandReason
    {
        NotAvailable = 1, WasNotAvailable = 1,
        AppointmentwasInappropriate = 2, AppointmentWasNotAppropriate = 2,
        DoctorApologies = 3, Apologize = 3,
        Other = 4,
    }

    public enum ComplainReason { BookingAs = 1, Receptionist = 2, CallCenter = 3, Nursing = 4, Other = 5 }

    public enum RateAverageEnum { LowRateAverage = 1, AveRateAverage = 2, HigthRateAverage = 3 }

    public enum RateActionStatusEnum { Open = 1, ReviewExist = 2, DidNotAttandAppointment = 3, TimeOut = 4 }

    public enum PriceStateEnum { Paid = 1, NotPaid = 2, HealthRecommendation = 3 }

    public enum AppointmentSheduleStatesEnum { Pending = 1, AwaitingPayment = 2, InProgress = 3, FawryPaymentMethod = 4, FawryPaymentFail = 5 }

    /// <summary>Tab of the appointments page (the parameter of ToggleAppointementCommand).</summary>
    public enum AppointmentsType { Upcoming = 1 }

    public enum AppointmentStatus { Cancelled = 2, Rejected = 3 }

    public enum ExceptionTypeEnum { Doctor = 1, Patient = 2 }

    /// <summary>Home-care request result; same numbers as the booking results.</summary>
    public enum ReservationStatusEnum { Confirmed = 2, InvalidPromocode = 6 }

    public enum DefaultImagesType
    {
        MaleDoctor = 1, DoctorMalePlaceHolder = 1,
        FemaleDoctor = 2, DoctorFemalePlaceHolder = 2,
        DefaultHospital = 3, HospitalPlaceHolder = 3, HospitalClinic = 3,
        DefaultUser = 4,
        DefaultSpecialty = 5,
        DefaultCountry = 6,
        DefaultArticle = 7,
    }

    /// <summary>Callers compare file types by name, so every name has its own value.</summary>
    public enum MediaFileType { Image = 1, Pdf = 2, PDF = 3, Document = 4, Documents = 5 }

    /// <summary>Timeline record kinds, parsed from entity names.</summary>
    public enum CategoriesEnum
    {
        Lab = 1, Rad = 2, Procedure = 3, Operation = 4, Medication = 5, Diagnose = 6, DiagnoseICD = 7,
        Allergy = 8, VitalSign = 9, BMI = 10, MEDICATIONADMINISTRATION = 11,
    }

    public enum QueueingModel { AppointmentQueue = 1, Codes = 2 }

    /// <summary>Not 0: 0 is the default of a popup that is no special kind.</summary>
    public enum PopUpType { NoInternetConnection = 1 }

    /// <summary>Result codes of a hospital-file sync; all positive.</summary>
    public enum SyncResult { Success = 1, AlreadyLinked = 2, NoMatchUser = 3, TimelineIsFull = 4 }

    public enum PhoneVerificationEnum { NotRegisteredByThistOpdProvider = -1 }

    public enum NotificationType { }

    /// <summary>Which value the reminder picker is choosing.</summary>
    public enum ReminderPicker { StartTime, ReminderBefore, RepeatEvery, EndAfter, days }
}
