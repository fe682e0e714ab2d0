/*
 * Collects a patient's profile data: names, phone details, gender as text, as an id and as a
 * selected GenderDTOModel, email, birth date, follow-up and insurance flags, plus payment type and
 * two card image values for insurance.
 */
using CustomActions.Common;
using PHR_MVVM.Business.Models;
using PHR_MVVM.Business.Models.DTOs;
using System;
using System.Collections.ObjectModel;

namespace PHR_MVVM.Models.Profile
{
    public class PatientInfoDTOModel
    {
        public string PatientName { get; set; }
        public string FirstName { get; set; }
        public string SecondName { get; set; }
        public bool isPhone { get; set; }
        public string MobileNumberWithoutCode { get; set; }
        public string patientMobile { get; set; }
        public string CountryCode { get; set; }
        public string Gender { get; set; }
        public int? GenderID{ get; set; }
        public long? ProviderPatientID { get; set; }
        public string Email { get; set; }
        public GenderDTOModel SelectedGender { get; set; }
        public bool IsFollowUp { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public bool IsInsured { get; set; }

        /// <summary>
        /// Starts as an empty collection, so files can be added without a null check and bound
        /// views see each change.
        /// </summary>
        public ObservableCollection<MediaFileDTOModel> MediaFiles { get; set; } = new ObservableCollection<MediaFileDTOModel>();


        #region insurance info properties
        public PaymentTypeEnum PaymentType { get; set; }
        public string CardImage1 { get; set; }
        public string CardImage2 { get; set; }

        #endregion insurance info properties
    }
}
