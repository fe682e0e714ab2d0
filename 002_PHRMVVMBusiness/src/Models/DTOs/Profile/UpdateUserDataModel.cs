using CustomActions.Common;
using System;
using System.Collections.Generic;

namespace PHR_MVVM.Business.Models.DTOs.Profile
{
    /// <summary>
    /// Represents the DTO Model for updating user data
    /// </summary>
    public class UpdateUserDataModel
    {
        /// <summary>
        /// Gets or sets the UserID value.
        /// <summary>
        public string UserID { get; set; }
        /// <summary>
        /// Mobile number appears in several forms, with and without country code, so each must be
        /// kept consistent when one changes.
        /// </summary>
        public string Name { get; set; }
        public string MobileNumber { get; set; }
        public string FirstName { get; set; }
        public string SecondName { get; set; }
        public string MobileNumberWithoutCode { get; set; }
        public string patientMobile { get; set; }
        /// <summary>
        /// Gets or sets the CountryCode value.
        /// <summary>
        public string CountryCode { get; set; }

        /// <summary>
        /// Gets or sets the Gender value.
        /// </summary>
        /// <value>
        /// The Gender value.
        /// </value>
        public string Gender { get; set; }

        /// <summary>
        /// Gets or sets the GenderID value.
        /// </summary>
        /// <value>
        /// The GenderID value.
        /// </value>
        public int? GenderID { get; set; }

        /// <summary>
        /// Gets or sets the ProviderPatientID value.
        /// </summary>
        /// <value>
        /// The ProviderPatientID value.
        /// </value>
        public long? ProviderPatientID { get; set; }

        /// <summary>
        /// Gets or sets the Email value.
        /// </summary>
        /// <value>
        /// The Email value.
        /// </value>
        public string Email { get; set; }

        /// <summary>Gets or sets a value indicating whether this instance is follow up.</summary>
        public bool IsFollowUp { get; set; } = false;

        /// <summary>
        /// Gets or sets the DateOfBirth value.
        /// </summary>
        /// <value>
        /// The DateOfBirth value.
        /// </value>
        public DateTime? DateOfBirth { get; set; }

        /// <summary>
        /// Defaults to not insured; InsuredCardImages can stay null when no card is attached.
        /// </summary>
        public bool IsInsured { get; set; } = false;
        public PaymentTypeEnum PaymentType { get; set; }
        public List<MediaFileDTOModel> InsuredCardImages { get; set; }
    }
}
