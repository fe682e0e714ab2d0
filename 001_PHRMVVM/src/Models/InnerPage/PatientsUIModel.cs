/*
 * Describes one patient with bilingual names and hospital names, a display name and hospital name,
 * and a checked flag. Clone makes an independent copy whose Name is recomputed from the current
 * language, while HospitalName is copied as it stands.
 */
using CustomActions.Common.Cache;
using Newtonsoft.Json;
using System;

namespace PHR_MVVM.Models.InnerPage
{
    public  class PatientsUIModel : BaseModel, ICloneable
    {
        public string EnName { get; set; }
        public string ArName { get; set; }
        public string Name { get; set; }

        public string EnHospitalName { get; set; }
        public string ArHospitalName { get; set; }

        /// <summary>
        /// This backing field is public, so assigning it directly does not go through SetProperty,
        /// unlike assigning HospitalName.
        /// </summary>
        public string hospitalName;
        public string HospitalName
        {
            set
            {
                SetProperty(ref hospitalName, value);
            }
            get
            {
                return hospitalName;
            }
        }

        private bool isPatientChecked;
        public bool IsPatientChecked
        {
            set
            {
                SetProperty(ref isPatientChecked, value);
            }
            get
            {
                return isPatientChecked;
            }
        }

        /// <summary>
        /// Name follows Language, taking ArName for "ar" and EnName otherwise, whatever the
        /// source's Name holds. HospitalName, by contrast, is not recomputed from the two language
        /// fields.
        /// </summary>
        public object Clone()
        {
            return new PatientsUIModel
            {
                Name = ApplicationProperties.Language == "ar" ? ArName : EnName,
                ArName = ArName,
                EnName = EnName,
                HospitalName = HospitalName,
                ArHospitalName = ArHospitalName,
                EnHospitalName = EnHospitalName,
                IsPatientChecked = IsPatientChecked
            };
        }
    }
}
