/*
 * Holds one medication record as stored: bilingual names, text start and end dates, details,
 * urgency, notes and physician, then dose, frequency, duration, variance and category values.
 * Numeric amounts are nullable decimals, each with separate name fields for its unit. English and
 * Arabic text sit in paired fields, so nothing here chooses a language.
 */
using System.Collections.Generic;

namespace PHR_MVVM.Models.InnerPage.Tables
{
    public class Medication
    {
        public string ID { get; set; }
        public string enName { get; set; }
        public string arName { get; set; }
        public string startDateTime { get; set; }
        public string endDateTime { get; set; }
        public string detailsArName { get; set; }
        public string detailsEnName { get; set; }
        public string urgencyEnName { get; set; }
        public string urgencyArName { get; set; }
        public string notes { get; set; }
        public string requestingPhysicianEnName { get; set; }
        public string requestingPhysicianArName { get; set; }
        public long PatientRecordID { get; set; }
        /// <summary>
        /// Each dose or frequency amount is paired with English and Arabic unit names; a null
        /// amount means the value is absent, not zero.
        /// </summary>
        public decimal? DoseQuantity { get; set; }
        public string DoseUnitEnName { get; set; }
        public string DoseUnitArName { get; set; }
        public decimal? DoseFrequencyEvery { get; set; }
        public string DoseFrequencyEnName { get; set; }
        public string DoseFrequencyArName { get; set; }

        public long? ProviderMedicationID { get; set; }
        public bool IsActive { get; set; }
        public bool IsDeleted { get; set; }
        /// <summary>
        /// CreatedDate is text, like startDateTime and endDateTime, so no date parsing happens
        /// here.
        /// </summary>
        public string CreatedDate { get; set; }

        public string state { get; set; }

        public bool IsManualAdd { get; set; }

        /// <summary>
        /// The duration names break the EnName and ArName pattern: the English name is DurationName
        /// and the Arabic one is DurationArName.
        /// </summary>
        public decimal? DurationFor { get; set; }
        public string DurationName { get; set; }
        public string DurationArName { get; set; }

        public decimal? MaxDosePerDay { get; set; }

        public decimal? MinVarianceTimeValue { get; set; }
        public string MinVarianceTimeName { get; set; }
        public string MinVarianceTimeArName { get; set; }

        public string MedicationCategoryName { get; set; }
        public string MedicationCategoryArName { get; set; }

        public string UnitOfMeasureArName { get; set; }
        public string UnitOfMeasureName { get; set; }

        /// <summary>
        /// This is a list of AttachmentUIModel and stays null until assigned.
        /// </summary>
        public List<AttachmentUIModel> attachments { get; set; }
    }
}
