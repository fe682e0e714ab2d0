/*
 * Holds plain data classes for several namespaces: risk-assessment content (recipes, articles,
 * question sections and answers), promo-code requests, medical-record timelines and record tables,
 * care-calendar reminders, lookup DTOs, doctor and specialty search results, and reservation
 * requests and responses. Nearly every member is an auto-property with no logic. Five members
 * compute their value on each read: PromoCodeRequestDTO.UserId and ReservationDTOModel.UserID read
 * the cached ApplicationProperties, visits.monthYear joins two strings, Attachment.IsPdf tests the
 * file type, and ReservationDTOModel.ReservationDateTime returns the current local time. Names mix
 * camel, snake and Pascal case. Only TimelineResponseModel pins JSON keys with attributes.
 */
using AutoMapper;
using CustomActions.Common;
using Newtonsoft.Json;
using PHR_MVVM.Business.Models.InnerPage;
using PHR_MVVM.Business.Models.PromoCode;
using PHR_MVVM.Business.Models.RiskAssessment;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace PHR_MVVM.Business.Models.RiskAssessment
{
    /// <summary>
    /// Recipe content item. It carries per-user state (userLike, favorite) beside shared counters.
    /// views is text while likes is an int, so any code that adds to or sorts by views must parse
    /// it first.
    /// </summary>
    public class Recipes
    {
        public int id { get; set; }
        public string title { get; set; }
        /// <summary>
        /// createdAt is kept as raw text, unlike Articles.published_date, which is a DateTime. Date
        /// handling therefore differs between the two item kinds.
        /// </summary>
        public string createdAt { get; set; }
        /// <summary>
        /// Each Attachments entry holds its own image and video lists, so media sits two list
        /// levels deep. Either level may be null if nothing filled it.
        /// </summary>
        public List<Attachments> attachment { get; set; }
        public string description { get; set; }
        public string duration { get; set; }
        public string ageRange { get; set; }
        public string repeates { get; set; }
        public List<string> references { get; set; }
        public string views { get; set; }
        public List<Category> categories { get; set; }
        public List<Tags> tags { get; set; }
        public int likes { get; set; }
        public bool userLike { get; set; }
        public bool favorite { get; set; }
    }
    /// <summary>
    /// Article item with the same engagement fields as Recipes. It has a single category where
    /// Recipes has a list.
    /// </summary>
    public class Articles
    {
        public int id { get; set; }
        public string title { get; set; }
        public DateTime published_date { get; set; }
        public string read_duration { get; set; }
        public List<Tags> tags { get; set; }
        public List<Attachments> attachment { get; set; }
        public Category category { get; set; }
        public List<string> references { get; set; }
        public string views { get; set; }
        public int likes { get; set; }
        public bool userLike { get; set; }
        public bool favorite { get; set; }
    }
    /// <summary>
    /// One questionnaire section with its questions, a completion flag, two float averages and
    /// advice entries. Nothing here computes the averages or ties isDone to the answers.
    /// </summary>
    public class Sections
    {
        public int id { get; set; }
        public string title { get; set; }
        public List<Questions> questions { get; set; }
        public bool isDone { get; set; }
        public float safe_avg { get; set; }
        public float risk_avg { get; set; }
        public List<Advices> advices { get; set; }
    }

    public class Answers
    {
        public int id { get; set; }
        public string text { get; set; }
        /// <summary>
        /// Integer score for picking this answer. Any totals are built outside this class.
        /// </summary>
        public int score { get; set; }
        public List<Advices> advices { get; set; }
    }
    public class Attachments
    {
        public List<string> images { get; set; }
        public List<string> video { get; set; }
    }
    public class Tags
    {
        public int id { get; set; }
        public string title { get; set; }
        public string color { get; set; }
    }
    public class Specialities
    {
        public int SpecialityId { get; set; }
        public string SpecialtyName { get; set; }
        public string ImagePath { get; set; }
        public bool IsPhysical { get; set; }
        public bool IsOnline { get; set; }
        public bool IsHomeCare { get; set; }
        
    }
    /// <summary>
    /// Pairs one question with a list of chosen answer ids, so several answers can be sent for one
    /// question. An empty or null list is not blocked here.
    /// </summary>
    public class QuestionAnswer
    {
        public int question_id { get; set; }
        public List<int> answer_id { get; set; }
    }

}

namespace PHR_MVVM.Business.Models.PromoCode
{
    /// <summary>
    /// Promo-code request. The user id comes from the application cache, not from a setter, so
    /// callers only fill in the code and the context ids.
    /// </summary>
    public class PromoCodeRequestDTO
    {
        /// <summary>
        /// Read-only and worked out on every get, so it follows changes to the cache rather than
        /// holding a copy taken when the object was made.
        /// </summary>
        public string UserId
        {
            get
            {
                // Falls back to UserID when ActiveUserID is null or empty. For example,
                // ActiveUserID "" with UserID "u1" gives "u1", while ActiveUserID "a2" gives "a2"
                // whatever UserID holds.
                if (string.IsNullOrEmpty(CustomActions.Common.Cache.ApplicationProperties.ActiveUserID))
                    return CustomActions.Common.Cache.ApplicationProperties.UserID;
                return CustomActions.Common.Cache.ApplicationProperties.ActiveUserID;
            }
        }

        public string PromoCode { get; set; }
        public int CountryId { get; set; }
        /// <summary>
        /// Plain int, so an unset consultation type goes out as 0. The three ids below are
        /// nullable, which keeps "not given" apart from 0.
        /// </summary>
        public int ConsultaionTypeId { get; set; }
        public int? SpecialityId { get; set; }
        public int? HomeCareTypeId { get; set; }
        public int? HospitalId { get; set; }

    }
}
namespace PHR_MVVM.Business.Models.InnerPage
{
    /// <summary>
    /// Has the same two members as DeleteInnerPageDTOReturnModel. The two are separate types, so
    /// they cannot be used in each other's place.
    /// </summary>
    public class DeletedMedicalRecordReturnModel
    {
        public bool Deleted { get; set; }
        public int NoOfRecord { get; set; }
    }
    public class DeleteInnerPageDTOReturnModel
    {
        public bool Deleted { get; set; }
        public int NoOfRecord { get; set; }
    }
    public class TimelineResponseModel
    {
        /// <summary>
        /// The attribute fixes the JSON key in lower camel case whatever the C# name is. The two
        /// counts below have no attribute and use their own names as written.
        /// </summary>
        [JsonProperty("medicalHistoryData")]
        public List<MedicalHistoryModel> MedicalHistoryData { get; set; }

        [JsonProperty("lastSyncDate")]
        public String LastSyncDate { get; set; }
        public int chronicDiseaseCount { get; set; }
        public int allergiesCount { get; set; }

    }
    public class MedicalRecordModel
    {
        /// <summary>
        /// Record id is a long here, while SaveRecordReturnModel.ID is a string and its
        /// PatientRecordID is a long.
        /// </summary>
        public long ID { get; set; }
        public string EntityName { get; set; }

        public string Description { get; set; }
        public string Provider { get; set; }
        public DateTime Date { get; set; }
        public string UserId { get; set; }
        /// <summary>
        /// Media and document files are two separate lists of the same type. Which list a file
        /// belongs in is decided outside this class.
        /// </summary>
        public List<MediaFileDTOModel> MediaFiles { get; set; }
        public List<MediaFileDTOModel> DocsFiles { get; set; }

    }
    public class Patients
    {
        public string Name { get; set; }
    }
    /// <summary>
    /// Result of a save. It returns the stored attachments and a record count beside the Updated
    /// flag.
    /// </summary>
    public class SaveRecordReturnModel
    {
        public string ID { get; set; }
        public long PatientRecordID { get; set; }
        public List<AttachmentDTOModel> Attachments { get; set; }
        public bool Updated { get; set; }
        public int NoOfRecord { get; set; }

    }
    /// <summary>
    /// One timeline entry. The month is kept three ways (name, combined month-year text, number)
    /// along with YEAR. Nothing here keeps them in step, so whoever fills the object must set all
    /// of them to agree.
    /// </summary>
    public class TimelineModel
    {
        public string ID { get; set; }
        public long TableID { get; set; }
        public string TitleEn { get; set; }
        public string TitleAr { get; set; }
        public string Month { get; set; }
        public string MonthYear { get; set; }
        public int MonthInNumbers { get; set; }
        public int YEAR { get; set; }
        public bool Active { get; set; }
        public bool Chronic { get; set; }
        public DateTime CreationDate { get; set; }
        /// <summary>
        /// Only the update date is nullable. CreationDate is always a value and defaults to
        /// DateTime.MinValue if not filled.
        /// </summary>
        public DateTime? UpdatedDate { get; set; }
        public string Category { get; set; }
        public bool IsManualAdd { get; set; }
        /// <summary>
        /// Attachment kinds are flattened into two flags, so an entry can show both image and PDF
        /// markers without loading the files.
        /// </summary>
        public bool HasImageAttachment { get; set; }
        public bool HasPDFAttachment { get; set; }
    }
    public class VisitDetailsModel
    {
        public int id { get; set; }
        public System.DateTime visitDate { get; set; }
        public string hospitalNameEn { get; set; }
        public string hospitalNameAr { get; set; }
        public string patientNameEn { get; set; }
        public string patientNameAr { get; set; }
        public int providerVisitID { get; set; }
        public string patientRecordID { get; set; }
        public string visitTypeNameEn { get; set; }
        public string visitTypeNameAr { get; set; }
        public string physicianNameEn { get; set; }
        public string physicianNameAr { get; set; }
        public string chiefComplaint { get; set; }
        public List<MedicalHistoryModel> timelineModelList { get; set; }
    }
    /// <summary>
    /// One month group of visits plus manually added history. ObservableCollection raises change
    /// notifications, so bound lists update when items are added or removed. Here year is an int,
    /// while visits.year is a string.
    /// </summary>
    public class VistsAndManualResponseModel
    {
        public string month { get; set; }
        public int year { get; set; }
        public ObservableCollection<visits> visits { get; set; }
        public ObservableCollection<MedicalHistoryModel> manualMedicalHistoryList { get; set; }
    }
    /// <summary>
    /// Flat visit row. noRecords counts the records tied to it, and monthInNumbers stores the month
    /// as a number next to the month text.
    /// </summary>
    public class visits
    {
        public int id { get; set; }
        public string visitTypeNameEn { get; set; }
        public string visitTypeNameAr { get; set; }
        public string physicianNameEn { get; set; }
        public string physicianNameAr { get; set; }
        public string patientNameAr { get; set; }
        public string patientNameEn { get; set; }
        public string hospitalNameAr { get; set; }
        public string hospitalNameEn { get; set; }
        public string month { get; set; }
        public int monthInNumbers { get; set; }
        public string year { get; set; }
        public DateTime visitDate { get; set; }
        public int noRecords { get; set; }
        /// <summary>
        /// Read-only and rebuilt on every get as month, a space, then year. A null part becomes
        /// empty text in C# concatenation, so a null month gives a string that starts with the
        /// space, and both null give a single space.
        /// </summary>
        public string monthYear
        {
            get { return month + " " + year; }
        }
    }

    /// <summary>
    /// Year and month are both strings here, unlike the int year fields elsewhere.
    /// </summary>
    public class yearMonth
    {
        public string Year { get; set; }
        public string Month { get; set; }
    }

}

namespace PHR_MVVM.Business.Models.InnerPage.Tables
{
    public class Allergy
    {

    }
    /// <summary>
    /// A stored file can be reached by Path, by raw bytes or by an already built ImageSource. Which
    /// of these are filled depends on where the object came from.
    /// </summary>
    public class Attachment
    {
        public string ID { get; set; }
        public string Path { get; set; }
        public string OriginalFileName { get; set; }
        public int Category { get; set; }
        public long CategoryID { get; set; }
        public byte[] Imagebytes { get; set; }
        public string FileType { get; set; }
        /// <summary>
        /// Ordinal, case-sensitive string equality against the text of MediaFileType.Pdf. A null
        /// FileType, or one whose case differs, gives false.
        /// </summary>
        public bool IsPdf => FileType == MediaFileType.Pdf.ToString();

        /// <summary>
        /// Holds a Xamarin.Forms type, so this model depends on the UI library. The source is never
        /// built from Path or Imagebytes here.
        /// </summary>
        public Xamarin.Forms.ImageSource imageSource { get; set; }
    }
    public class BMI
    {

    }
    /// <summary>
    /// Diagnosis row. Dates appear both as text (startDateTimeDiag, endDateTimeDiag) and as
    /// nullable DateTime values (StartDateD, EndDateD), and the two are not tied together. English
    /// and Arabic names are kept in pairs.
    /// </summary>
    public class Diagnose
    {
        public string ID { get; set; }
        public bool IsManualAdd { get; set; }
        public string icdCodeICDName { get; set; }
        public string diagnoseICDs { get; set; }
        public string startDateTimeDiag { get; set; }
        public string endDateTimeDiag { get; set; }
        public string stillActivearName { get; set; }
        public string stillActiveenName { get; set; }
        public string chronicarName { get; set; }
        public string chronicenName { get; set; }
        public string occurenceEnName { get; set; }
        public string occurenceArName { get; set; }
        public string outComeEnName { get; set; }
        public string outComeArName { get; set; }
        public long? PatientRecordID { get; set; }
        public long? ProviderDiagnoseID { get; set; }
        public string note { get; set; }
        public string physicianEnName { get; set; }
        public string physicianArName { get; set; }
        public DateTime? AddedDateTime { get; set; }
        public DateTime? StartDateD { get; set; }
        public DateTime? EndDateD { get; set; }
        public string ProblemTypeEnName { get; set; }
        public string ProblemTypeArName { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsFinal { get; set; }
        public DateTime? CreatedDate { get; set; }
        public DateTime? UpdatedDate { get; set; }
        /// <summary>
        /// attachments here is a single string, while Lab, Medication, Operation, Procedure and Rad
        /// hold a List&lt;Attachment&gt;.
        /// </summary>
        public string attachments { get; set; }
    }
    /// <summary>
    /// Inherits every Diagnose member and adds ICD naming. Its DiagnoseID is a long, separate from
    /// the inherited string ID.
    /// </summary>
    public class DiagnoseICD : Diagnose
    {
        public string icdCodeICDNamearName { get; set; }
        public string icdCodeICDNameenName { get; set; }
        public long DiagnoseID { get; set; }
        public string ICDName { get; set; }
        public string ICDCode { get; set; }
    }
    public class Lab
    {
        public string ID { get; set; }
        /// <summary>
        /// PatientRecordID is a non-nullable long here, so a missing value reads as 0. Diagnose and
        /// Rad make it nullable.
        /// </summary>
        public long PatientRecordID { get; set; }
        public string enName { get; set; }
        public string arName { get; set; }
        public string resultDate { get; set; }
        public string hospitalName { get; set; }
        public string hospitalNameArName { get; set; }
        public string hospitalNameEnName { get; set; }
        public string requestingPhysicianArName { get; set; }
        public string requestingPhysicianEnName { get; set; }
        public string investigationCategoryEnName { get; set; }
        public string investigationCategoryArName { get; set; }
        public long? ProviderInvestigationID { get; set; }
        public bool IsDeleted { get; set; }
        public string createdDate { get; set; }
        public string labTable { get; set; }
        public bool IsManualAdd { get; set; }
        public List<Attachment> attachments { get; set; }
    }
    /// <summary>
    /// Medication row with paired English and Arabic labels for dose, frequency, duration and
    /// category.
    /// </summary>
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
        /// The dose, frequency, duration and limit numbers are nullable decimals, so an absent
        /// value stays null instead of reading as 0.
        /// </summary>
        public decimal? DoseQuantity { get; set; }
        public string DoseUnitEnName { get; set; }
        public string DoseUnitArName { get; set; }
        public decimal? DoseFrequencyEvery { get; set; }
        public string DoseFrequencyEnName { get; set; }
        public string DoseFrequencyArName { get; set; }
        public long? ProviderMedicationID { get; set; }
        /// <summary>
        /// Activity is held both as IsActive and as the free-text state. Nothing here makes them
        /// agree.
        /// </summary>
        public bool IsActive { get; set; }
        public bool IsDeleted { get; set; }
        public string CreatedDate { get; set; }
        public string state { get; set; }
        public bool IsManualAdd { get; set; }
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

        public List<Attachment> attachments { get; set; }
    }
    public class Operation
    {
        public string ID { get; set; }
        public string enName { get; set; }
        public string arName { get; set; }
        public string startDate { get; set; }
        public string endDate { get; set; }
        public string anesthesiaTypeEnName { get; set; }
        public string anesthesiaTypeArName { get; set; }
        public string surgeonEnName { get; set; }
        public string surgeonArName { get; set; }
        public string surgeonAssistantEnName { get; set; }
        public string surgeonAssistantArName { get; set; }
        public long PatientRecordID { get; set; }
        public string CategoryEnName { get; set; }
        public string CategoryArName { get; set; }
        public bool IsDeleted { get; set; }
        public long? ProviderOperationID { get; set; }
        public string CreatedDate { get; set; }
        public bool IsManualAdd { get; set; }
        public List<Attachment> attachments { get; set; }
    }
    /// <summary>
    /// Procedure row. QTY, Every and DurationFor are nullable decimals, each paired with English
    /// and Arabic unit names.
    /// </summary>
    public class Procedure
    {
        public string ID { get; set; }
        public long? ProviderProcedureID { get; set; }
        public string enName { get; set; }
        public string arName { get; set; }
        public string detailsArName { get; set; }
        public string detailsEnName { get; set; }
        public string performDate { get; set; }
        public string performedByEnName { get; set; }
        public string performedByArName { get; set; }
        public string notes { get; set; }
        public long PatientRecordID { get; set; }
        public string RequestingPhysicianEnName { get; set; }
        public string RequestingPhysicianArName { get; set; }
        public string CategoryEnName { get; set; }
        public string CategoryArName { get; set; }
        public decimal? QTY { get; set; }
        public string QTYEnName { get; set; }
        public string QTYArName { get; set; }
        public decimal? Every { get; set; }
        public string FrequencyEnName { get; set; }
        public string FrequencyArName { get; set; }
        public decimal? DurationFor { get; set; }
        public string DurationEnName { get; set; }
        public string DurationArName { get; set; }
        public bool IsDeleted { get; set; }
        public string CreatedDate { get; set; }
        public bool IsManualAdd { get; set; }
        public List<Attachment> attachments { get; set; }
    }
    /// <summary>
    /// Radiology row. Here IsDeleted is nullable bool?, unlike the plain bool in the other tables,
    /// so a test on it must deal with null.
    /// </summary>
    public class Rad
    {
        public string ID { get; set; }
        public long? PatientRecordID { get; set; }
        public string requestingPhysicianEnName { get; set; }
        public string requestingPhysicianArName { get; set; }
        public string enName { get; set; }
        public string arName { get; set; }
        public string resultDate { get; set; }
        public string imagingNote { get; set; }
        public string hospitalName { get; set; }
        public long? ProviderInvestigationID { get; set; }
        public bool? IsDeleted { get; set; }
        public string CreatedDate { get; set; }
        public bool IsManualAdd { get; set; }
        public List<Attachment> attachments { get; set; }
    }
    public class VitalSign
    {

    }

}

namespace PHR_MVVM.Business.Models.CareCalendar
{
    /// <summary>
    /// Reminder shown for today. The start is stored three times (date, time of day, combined
    /// date-time), and nothing here derives one from another.
    /// </summary>
    public class TodayReminderModel
    {
        public int treatmentPlanRecordId { get; set; }
        public int treatmentPlanRecordTypeId { get; set; }
        public string treatmentPlanRecordTypeImage { get; set; }
        public string reminderNameEn { get; set; }
        public string reminderNameAr { get; set; }
        public string reminderTypeNameEn { get; set; }
        public string reminderTypeAr { get; set; }
        public DateTime reminderStartDate { get; set; }
        public TimeSpan reminderStartTime { get; set; }
        public DateTime reminderStartDateTime { get; set; }
        public bool repeat { get; set; }
        /// <summary>
        /// Repeat interval and its unit id are null when no repeat is set. The repeat flag is kept
        /// apart and is not checked against them.
        /// </summary>
        public int? repeatEvery { get; set; }
        public int? repeatEveryTimeUnit { get; set; }
        public string repeatEveryNameEn { get; set; }
        public string repeatEveryNameAr { get; set; }
        /// <summary>
        /// Typed as object, so the runtime type is whatever the filler supplies, and readers must
        /// check it before casting.
        /// </summary>
        public object endAfter { get; set; }
        public object endAfterTimeUnit { get; set; }

    }
}

namespace PHR_MVVM.Business.Models.DTOs
{
    public class City
    {
        public int CityID { get; set; }
        public string CityEn { get; set; }
        public string CityAr { get; set; }
    }

    public class GenderDTOModel
    {
        public int GenderID { get; set; }
        public string GenderName { get; set; }
    }
    /// <summary>
    /// Same fields as Specialities, but with a long id and nullable flags. Copying into
    /// Specialities needs a choice for null flags.
    /// </summary>
    public class SpecialityDTOModel
    {
        public long SpecialityId { get; set; }
        public string SpecialtyName { get; set; }
        public string ImagePath { get; set; }
        public bool? IsPhysical { get; set; }
        public bool? IsOnline { get; set; }
        public bool? IsHomeCare { get; set; }
    }


}
namespace PHR_MVVM.Business.Models.DTOs.Search
{
    /// <summary>
    /// Doctor search hit. The rating count is text while the average is a nullable decimal.
    /// Hospitals come as an observable collection for binding.
    /// </summary>
    public class SearchDoctorDTOReturnModel
    {
        public bool IsFavorite { get; set; }
        public long DoctorId { get; set; }
        public string DoctorName { get; set; }
        public string ImagePath { get; set; }
        public string Title { get; set; }
        public int? GenderID { get; set; }
        public string icon { get; set; }
        public decimal? DoctorAverageRate { get; set; }
        public string NoRatingUser { get; set; }
        public DefaultImagesModel DefaultImagesModel { get; set; }
        public ObservableCollection<Hospitalclass> HospitalDataList { get; set; }
        public bool IsActive { get; set; }
        public bool IsDeleted { get; set; }
    }
    public class Hospitalclass
    {
        public string Hospitallogo { get; set; }
        public string HospitalName { get; set; }
    }

    /// <summary>
    /// Specialty search hit with separate English and Arabic names, unlike the single name in
    /// SpecialityDTOModel.
    /// </summary>
    public class SearchSpecialtyDTOReturnModel
    {
        public long SpecialtyId { get; set; }
        public string SpecialtyArName { get; set; }
        public string SpecialtyEnName { get; set; }
        public string ImagePath { get; set; }
    }




}
namespace PHR_MVVM.Business.Models.DTOs.Reservation
{
    public class ReservationDTOModel
    {
        /// <summary>
        /// Read from ActiveUserID on every get, with no fallback to UserID as
        /// PromoCodeRequestDTO.UserId has. An unset active user yields whatever that cache value
        /// holds.
        /// </summary>
        public string UserID => CustomActions.Common.Cache.ApplicationProperties.ActiveUserID;
        public DateTime? DateOfBirth { get; set; }
        public long PatternID { get; set; }
        public DateTime ReservationDateTo { get; set; }
        public DateTime ReservationDateFrom { get; set; }
        public bool IsArabic { get; set; }
        public long DoctorID { get; set; }
        public int HospitalID { get; set; }
        /// <summary>
        /// The getter returns DateTime.Now at the moment of reading and the setter throws away any
        /// value. The time therefore shows when the property was read, two reads can differ, and
        /// assigning it has no effect.
        /// </summary>
        public DateTime ReservationDateTime { get => DateTime.Now; set { } }
        public long CountryId { get; set; }
        public string PatientName { get; set; }
        public string FirstName { get; set; }
        public string SecondName { get; set; }
        public bool isPhone { get; set; }
        public string CountryCode { get; set; }
        public string MobileNumberWithoutCode { get; set; }
        public bool IsCashPatient { get; set; }
        public string patientMobile { get; set; }
        /// <summary>
        /// Nullable gender id, so an unknown gender stays null rather than 0.
        /// </summary>
        public int? Gender { get; set; }
        /// <summary>
        /// Slot bounds are nullable TimeSpan values here, while OPDReservationDTOResponse returns
        /// them as nullable DateTime.
        /// </summary>
        public TimeSpan? SlotEndTime { get; set; }
        public TimeSpan? SlotStartTime { get; set; }
        public int SlotID { get; set; }
        public bool ForSomeoneElse { get; set; }
        /// <summary>
        /// Enum-typed consultation type. PromoCodeRequestDTO carries the same idea as a plain int,
        /// so moving the value between them needs a cast.
        /// </summary>
        public ConsultationTypeEnum ConsultaionType { get; set; }
        public VisitTypeEnum VisitType { get; set; }
        /// <summary>
        /// Payment method is a bare int, while PaymentType beside it is an enum.
        /// </summary>
        public int PaymentMethod { get; set; }
        public PaymentTypeEnum PaymentType { get; set; }
        public bool IsFollowUp { get; set; }
        public bool IsInsured { get; set; }
        public string Email { get; set; }
        public long? ProviderPatientID { get; set; }
        public List<MediaFileDTOModel> InsuredCardImages { get; set; }
        public string PromoCode { get; set; }
        public string MainSpeciality { get; set; }
        public int specialityID { get; set; }
        public string DoctorName { get; set; }
        /// <summary>
        /// Display-ready text copies of dates and times sit beside the typed fields. They are not
        /// derived from them here.
        /// </summary>
        public string EndDate { get; set; }
        public string StartDate { get; set; }
        public string PatternInstanceFullDate { get; set; }
        public string PatternInstanceDate { get; set; }
        public string PatternInstanceStartTime { get; set; }
        public string PatternInstanceEndTime { get; set; }
        public string ClinicName { get; set; }
        public string CountryName { get; set; }
        public string CountryFlag { get; set; }
        public string SupervisoryLevel { get; set; }
        public string MarketingTips { get; set; }
        public string HospitalStreet { get; set; }
        public bool IsVisitingDoctor { get; set; }
        public long? ADSPatternID { get; set; }
        public string BoldFont { get; set; }
        public string RegularFont { get; set; }
        public string DoctorRole { get; set; }
        public bool ForIntegration { get; set; }
        public int BusinessUnitID { get; set; }
        public string BusinessUnitPhoneNumber { get; set; }
        public DefaultImagesModel DoctorDefaultImagesModel { get; set; }
        public DefaultImagesModel HospitalDefaultImagesModel { get; set; }
        public bool IsPhysical { get; set; }
        /// <summary>
        /// Nested inside ReservationDTOModel, so outside code names it through the outer class. It
        /// shares SMSMsg and StepsModel with OPDReservationDTOResponse but uses a State int instead
        /// of reservation ids.
        /// </summary>
        public class ReservationSMSReturn
        {
            public string SMSMsg { get; set; }
            public StepPopupDTOModel StepsModel { get; set; }
            public int State { get; set; }
        }
    }

    /// <summary>
    /// Reservation result. SlotID is a nullable long here, while the request's SlotID is a
    /// non-nullable int, so copying it back needs a null check and a narrowing cast.
    /// </summary>
    public class OPDReservationDTOResponse
    {

        public int ReservationStatus { get; set; }
        public long? SlotID { get; set; }
        public DateTime? SlotStartTime { get; set; }
        public DateTime? SlotEndTime { get; set; }
        public string SMSMsg { get; set; }
        public StepPopupDTOModel StepsModel { get; set; }
        public long ReservationID { get; set; }


    }
}
