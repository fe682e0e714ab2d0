/*
 * Holds one diagnosis for a user: problem name, start date, optional end date, occurrence and
 * physician name.
 */
using CustomActions.Common.Cache;
using System;

namespace PHR_MVVM.Business.Models.DTOs.MedicalHistory
{
    public class DiagnoseModel
    {
        public long ID { get; set; }
        public string UserId { get; set; }
        public string ProblemName { get; set; }
        public DateTime StartDate { get; set; }
        /// <summary>
        /// EndDate is nullable and is null when no end date was set.
        /// </summary>
        public DateTime? EndDate { get; set; }

        public string OccurenceName { get; set; }

        public string PhysicianName { get; set; }
    }
}
