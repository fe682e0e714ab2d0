namespace PHR_MVVM.Business.Models.DTOs.Profile
{
    /// <summary>
    /// Represents the DTO Model for PersonalData
    /// </summary>
    public class PersonalDataDTOModel
    {

        /// <summary>
        /// Personal profile data of a user together with its chosen lookup values.
        /// </summary>
        public string UserName { get; set; }
        public string firstName { get; set; }
        public string secondName { get; set; }
        public string UserPhoto { get; set; }
        /// <summary>
        /// DateOfBirth below is text, unlike the nullable DateTime used when updating the user.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// Gets or sets the userID value.
        /// </summary>
        /// <value>
        /// The userID value.
        /// </value>
        public string userID { get; set; }



        /// <summary>
        /// Gets or sets the DateOfBirth value.
        /// </summary>
        /// <value>
        /// The DateOfBirth value.
        /// </value>
        public string DateOfBirth { get; set; }

        /// <summary>
        /// Gets or sets the GenderID value.
        /// </summary>
        /// <value>
        /// The GenderID value.
        /// </value>
        public int? GenderID { get; set; }

        /// <summary>
        /// Gets or sets the Email value.
        /// </summary>
        /// <value>
        /// The Email value.
        /// </value>
        public string Email { get; set; }

        /// <summary>
        /// Gets or sets the IsVerified value.
        /// </summary>
        /// <value>
        /// The IsVerified value.
        /// </value>
        public bool IsVerified { get; set; }

        /// <summary>
        /// Gets or sets the IsPhone value.
        /// </summary>
        /// <value>
        /// The IsPhone value.
        /// </value>
        public bool IsPhone { get; set; }

        /// <summary>
        /// Gets or sets the MobileNumber value.
        /// </summary>
        /// <value>
        /// The MobileNumber value.
        /// </value>
        public string MobileNumber { get; set; }

        /// <summary>
        /// Gets or sets the NationalID value.
        /// </summary>
        /// <value>
        /// The NationalID value.
        /// </value>
        public string NationalID { get; set; }

        /// <summary>
        /// Gets or sets the Numberofchildren value.
        /// </summary>
        /// <value>
        /// The Numberofchildren value.
        /// </value>
        public int? Numberofchildren { get; set; }

        /// <summary>
        /// Gets or sets the Occupation value.
        /// </summary>
        /// <value>
        /// The Occupation value.
        /// </value>
        public string Occupation { get; set; }

        /// <summary>
        /// Gets or sets the countryCodeID value.
        /// <summary>
        public int? countryCodeID { get; set; }

        /// <summary>
        /// Country is kept as display text alongside the numeric countryCodeID.
        /// </summary>
        public string Country { get; set; }
        /// <summary>
        /// Gets or sets the virtual SKLP_BloodType value.
        /// </summary>
        /// <value>
        /// The virtual SKLP_BloodType value.
        /// </value>
        public virtual LookupInstanceDTOModel SKLP_BloodType { get; set; }

        /// <summary>
        /// Gets or sets the virtual SKLP_Education value.
        /// </summary>
        /// <value>
        /// The virtual SKLP_Education value.
        /// </value>
        public virtual LookupInstanceDTOModel SKLP_Education { get; set; }

        /// <summary>
        /// Gets or sets the virtual SKLP_MaritalStatus value.
        /// </summary>
        /// <value>
        /// The virtual SKLP_MaritalStatus value.
        /// </value>
        public virtual LookupInstanceDTOModel SKLP_MaritalStatus { get; set; }
    }
}
