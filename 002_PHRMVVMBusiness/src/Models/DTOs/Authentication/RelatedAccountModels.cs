/*
 * Shapes for related accounts: a request to add or edit one, a light user row, the server's
 * account record with display helpers, a header-labelled group for grouped lists, and a
 * status-plus-list wrapper. UserDTO and RelatedAccountResponseDTO compute initials and the choice
 * between image and initials in the same way from their own name and photo fields. Only
 * DisplayingFrameBorderColor raises a change notification, through OnPropertyChanged from
 * BaseDTOModel; the other computed values raise none.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace PHR_MVVM.Business.Models.DTOs.Authentication
{
    public class RelatedAccountRequestDTO
    {
        public string UserId { get; set; }
        public string RelatedUserId { get; set; }
        public int RelatedId { get; set; }
        public string FirstName { get; set; }
        public string SecondName { get; set; }
        public int? GenderId { get; set; }
        public string ImageBase64 { get; set; }
        public bool IsActive { get; set; }
        public bool IsInsertedByRelated { get; set; }
    }


    public class UserDTO {

        public string firstName { get; set; }
        public string secondName { get; set; } 

        public string userID { get; set; }

        public string email { get; set; }
        
        public string userPhoto { get; set; }

        public bool isInsertedByRelated { get; set; }

        public string DisplayingChars
        {
            get
            {

                // Takes the first character of each name part and uppercases it, and a missing
                // part adds nothing: "jo" and "lee" give "JL", and only "jo" gives "J".
                return (!string.IsNullOrEmpty(firstName) ? firstName[0].ToString().ToUpper() : string.Empty) + (!string.IsNullOrEmpty(secondName) ? secondName[0].ToString().ToUpper() : string.Empty);

            }
        }

        public bool IsImageVisible
        {
            get
            {
                // Any non-null photo counts as visible, even an empty string, and
                // IsCharachtersVisible is its exact inverse, so only one of the two is true at a
                // time.
                return userPhoto != null;
            }
        }

        public bool IsCharachtersVisible
        {
            get
            {
                return !IsImageVisible;
            }
        }
    }

    public class RelatedAccountResponseDTO : BaseDTOModel
    {
        public int id { get; set; }
        public string userId { get; set; }
        public string relatedUserId { get; set; }
        public string relatedArName { get; set; }
        public string relatedEnName { get; set; }

        public string DisplayingRelation
        {
            get
            {
                // Only the language "ar" picks the Arabic name; any other value picks the English
                // one, and a null name becomes an empty string.
                return CustomActions.Common.Cache.ApplicationProperties.Language == "ar" ? relatedArName ?? String.Empty:relatedEnName ?? String.Empty;

            }
        }

        public string firstName { get; set; }
        public string secondName { get; set; }
        public string DisplayingFullName
        {
            get
            {
                // The space is always added, so two null names give " " and never an empty string.
                return firstName + " " + secondName;

            }
        }
        public string FullName
        {
            get
            {
                // Because DisplayingFullName always contains the space, this falls back to the
                // resource text Me only when both name parts are null, empty or whitespace; for
                // example, null and null give " ", which shows Me.
                return String.IsNullOrWhiteSpace(DisplayingFullName) ? CustomActions.Common.Translation.Resx.Resource.Me : (firstName + " " + secondName);

            }
        }
        public int? genderId { get; set; }
        public string photo { get; set; }

        /// <summary>
        /// Unlike IsImageVisible below, this treats an empty photo the same as null and substitutes
        /// "DefaultUser".
        /// </summary>
        public string UserPhoto => !string.IsNullOrEmpty(photo) ? photo : "DefaultUser";

        public string DisplayingChars
        {
            get
            {
               
                return (!string.IsNullOrEmpty(firstName) ? firstName[0].ToString().ToUpper() : string.Empty) + (!string.IsNullOrEmpty(secondName) ? secondName[0].ToString().ToUpper() :string.Empty);
                
            }
        }

        public bool IsImageVisible
        {
            get
            {
                return photo != null;
            }
        }

        public bool IsCharachtersVisible
        {
            get
            {
                return !IsImageVisible;
            }
        }

        private string _DisplayingFrameBorderColor;

        public string DisplayingFrameBorderColor
        {
            get { return _DisplayingFrameBorderColor; }
            // The notification is raised on every set, even when the value is unchanged.
            set { _DisplayingFrameBorderColor = value; OnPropertyChanged(nameof(DisplayingFrameBorderColor)); }
        }

        public bool IsActiveUser { get; set; }


        public bool isMain { get; set; }
        public string email { get; set; }
        public string mobileNumber { get; set; }
        public string language { get; set; }
        public string country { get; set; }
        public string nationalId { get; set; }
        public string dateOfBirth { get; set; }
        public int? countryCodeId { get; set; }
        public int? financialStateId { get; set; }
        public string providerType { get; set; }
        public string providerKey { get; set; }
        public bool isActive { get; set; }
        public bool isInsertedByRelated { get; set; }
        public string jwtSecurityToken { get; set; }
    }

    public class RelatedAccountsGrouping : List<RelatedAccountResponseDTO>
    {
        public string Header { get; private set; }
        /// <summary>
        /// The base constructor copies the given accounts into the group, and a null list makes
        /// List throw ArgumentNullException.
        /// </summary>
        public RelatedAccountsGrouping(string header, List<RelatedAccountResponseDTO> RelatedAccounts) : base(RelatedAccounts)
        {
            Header = header;
        }

    }

    public class MainAccountWithRelated {
        /// <summary>
        /// statusCode is an HttpStatusCode enum, so Json.NET can bind it from a number or from the
        /// enum name.
        /// </summary>
        public HttpStatusCode statusCode { get; set; }
        public List<RelatedAccountResponseDTO> result { get; set; }
    }
}
