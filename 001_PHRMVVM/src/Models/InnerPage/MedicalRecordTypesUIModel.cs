/*
 * Describes one medical record type with an id, a display name, bilingual names, an image and an
 * entity name, plus a checked flag set through SetProperty. Clone produces a separate instance,
 * and because every copied member is a string, int or bool, changing the copy's fields leaves the
 * source untouched.
 */
using CustomActions.Common.Cache;
using Newtonsoft.Json;
using System;

namespace PHR_MVVM.Models.InnerPage
{
    public class MedicalRecordTypesUIModel : BaseModel, ICloneable
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string EnName { get; set; }
        public string ArName { get; set; }
        public string Image { get; set; }
        public string EntityName { get; set; }

        private bool isRecordChecked;
        public bool IsRecordChecked
        {
            set
            {
                SetProperty(ref isRecordChecked, value);
            }
            get
            {
                return isRecordChecked;
            }
        }

        /// <summary>
        /// The copy does not keep the source's Name. It is recomputed as ArName when Language is
        /// "ar" and as EnName otherwise, so a source whose Name was set some other way yields a
        /// copy with a different Name.
        /// </summary>
        public object Clone()
        {
            return new MedicalRecordTypesUIModel
            {
                Id = Id,
                Name = ApplicationProperties.Language == "ar" ? ArName : EnName,
                ArName = ArName,
                EnName = EnName,
                EntityName = EntityName,
                Image = Image,
                IsRecordChecked = IsRecordChecked
            };
        }
    }
}
