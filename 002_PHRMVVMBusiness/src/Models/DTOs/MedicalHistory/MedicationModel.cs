/*
 * Describes one medication entry for a user: name, state, start date, optional end date,
 * instructions and physician, plus lists of media and document files.
 */
using CustomActions.Common.Cache;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace PHR_MVVM.Business.Models.DTOs.MedicalHistory
{
    public class MedicationModel
    {
        public string UserId { get; set; }
        public long ID { get; set; }

        public string MedicationName { get; set; }
        public string State { get; set; }


        public DateTime StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public string Instructions { get; set; }


        public string PhysicianName { get; set; }

        /// <summary>
        /// JsonIgnore keeps MediaFiles out of Newtonsoft.Json output and input, so the list never
        /// appears in JSON written or read for this model; DocsFiles below is handled the same way.
        /// </summary>
        [JsonIgnore]
        public List<MediaFileDTOModel> MediaFiles { get; set; }

        [JsonIgnore]
        public List<MediaFileDTOModel> DocsFiles { get; set; }

    }
}
