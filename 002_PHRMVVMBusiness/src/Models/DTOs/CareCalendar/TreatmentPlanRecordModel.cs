/*
 * One scheduled record in a treatment plan. It holds a start date and time, a reminder offset, and
 * repeat and end rules, each amount paired with a time-unit code, plus notes. Files and Documents
 * are marked JsonIgnore, so Json.NET leaves them out of the JSON it writes and does not fill them
 * when reading.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace PHR_MVVM.Business.Models.DTOs.CareCalendar
{
    public class TreatmentPlanRecordModel
    {
        public int Id{ get; set; }
        public string UserId{ get; set; }
        public int RecordTypeId{ get; set; }
        public string RecordName{ get; set; }
        public int SpecialtyId{ get; set; }
        public DateTime StartDate{ get; set; }
        public int TreatmentPlanId{ get; set; }
        /// <summary>
        /// The start time is a TimeSpan kept apart from StartDate, so the two are combined wherever
        /// a full moment is needed.
        /// </summary>
        public TimeSpan StartTime { get; set; }
        public int RemindBefore{ get; set; }
        public int RemindBeforeTimeUnit{ get; set; }
        public bool Repeat{ get; set; }
        public int RepeatEvery{ get; set; }
        public int RepeatEveryTimeUnit{ get; set; }
        public bool Endless{ get; set; }
        public int CountryId{ get; set; }
        public int EndAfter{ get; set; }
        public int EndAfterTimeUnit{ get; set; }
        public string Notes { get; set; }
        [JsonIgnore]
        public List<MediaFileDTOModel> Files { get; set; }
        [JsonIgnore]
        public List<MediaFileDTOModel> Documents { get; set; }
    }

}
