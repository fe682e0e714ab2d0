/*
 * Holds one diagnosis entry for display: an id, a problem name, a start date, an optional end
 * date, and physician and occurrence names. Only the two dates go through SetProperty; the other
 * values are plain auto-properties. EndDate is nullable, so an entry can have no end date.
 */
using CustomActions.Common.Cache;
using Newtonsoft.Json;
using System;

namespace PHR_MVVM.Models.InnerPage
{
    public class DiagnoseUIModel: BaseModel
    {
        public long ID { get; set; }

        public string ProblemName { get; set; }
        
        private DateTime startDate;
        public DateTime StartDate
        {
            set
            {
                SetProperty(ref startDate, value);
            }
            get
            {
                return startDate;
            }
        }

        private DateTime? endDate;
        public DateTime? EndDate
        {
            set
            {
                SetProperty(ref endDate, value);
            }
            get
            {
                return endDate;
            }
        }

        public string PhysicianName { get; set; }
        public string OccurenceName { get; set; }

        /// <summary>
        /// UserId has no storage of its own and returns ApplicationProperties.UserID on each read,
        /// so every instance reports the current value rather than one captured at creation.
        /// </summary>
        public string UserId
        {
            get
            {
                return ApplicationProperties.UserID;
            }
        }
    }
}
