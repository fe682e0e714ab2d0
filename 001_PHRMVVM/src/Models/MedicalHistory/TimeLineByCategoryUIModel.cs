/*
 * A plain UI model for one timeline card; its properties are simple auto-properties that raise no
 * change notification of their own.
 */
using System;
using Xamarin.Forms;

namespace PHR_MVVM.Models.MedicalHistory
{
    /// <summary>
    /// One timeline card as the medical-record lists show it, grouped by month in TimelineGroupListUIModel.
    /// </summary>
    public class TimeLineByCategoryUIModel : BaseModel
    {
        public string ID { get; set; }
        public long TableID { get; set; }
        public string Month { get; set; }
        public string YEAR { get; set; }
        /// <summary>
        /// MonthYear is a separate string: nothing here builds it from Month and YEAR, so whatever
        /// fills the model has to keep the three in step.
        /// </summary>
        public string MonthYear { get; set; }
        public string Category { get; set; }
        public ImageSource CategoryImgSrc { get; set; }
        public string Title { get; set; }
        public bool HasImageAttachment { get; set; }
        public bool HasPDFAttachment { get; set; }
        public int ActiveChronicFlag { get; set; }
        public string DoctorName { get; set; }
        public string HospitalName { get; set; }
        public bool isManualAdd { get; set; }
        public DateTime creationDate { get; set; }
        public bool Chronic { get; set; }
        public string PatientName { get; set; }
        public string activeChronicText { get; set; }
    }
}
