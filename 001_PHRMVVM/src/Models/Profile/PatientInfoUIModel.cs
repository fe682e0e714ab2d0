/*
 * Bindable patient record holding name, phone, email, gender, birth date, insurance flag, payment
 * type, card image strings and attached media files. It is a plain property bag with no logic of
 * its own, so every value is whatever callers assign.
 */
using CustomActions.Common;
using PHR_MVVM.Models;
using System;
using System.Collections.ObjectModel;

namespace PHR_MVVM.Models.Profile
{
    public class PatientInfoUIModel : BaseModel
    {
        public string PatientName { get; set; }

        public string FirstName { get; set; }

        public string SecondName { get; set; }

        public bool isPhone { get; set; }

        public string MobileNumberWithoutCode { get; set; }

        public string patientMobile { get; set; }

        public string CountryCode { get; set; }

        public string Gender { get; set; }

        /// <summary>
        /// Starts as an empty collection, so it is not null unless something replaces it.
        /// </summary>
        public ObservableCollection<MediaFileUIModel> MediaFiles { get; set; } = new ObservableCollection<MediaFileUIModel>();

        public int? GenderID { get; set; }
        public long? ProviderPatientID { get; set; }
        public string Email { get; set; }
        public GenderUIModel SelectedGender { get; set; }
        public bool IsFollowUp { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public bool IsInsured { get; set; }

        public PaymentTypeEnum PaymentType { get; set; }
        public string CardImage1 { get; set; }
        public string CardImage2 { get; set; }
    }
}
