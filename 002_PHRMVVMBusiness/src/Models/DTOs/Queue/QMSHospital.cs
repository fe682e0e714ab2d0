/*
 * Describes a hospital for queue use: its Id, Arabic and English names, an IsNewQMS flag, and
 * number and queue URLs in Arabic and English pairs.
 */
using System.Collections.Generic;

namespace PHR_MVVM.Business.Models.DTOs.Queue
{
    public class QMSHospital
    {
        public int Id { get; set; }
        public string ArName { get; set; }


        public string EnName { get; set; }


        public bool IsNewQMS { get; set; }

        public string NumberUrlAr { get; set; }
        public string QueueUrlAr { get; set; }
        public string NumberUrlEn { get; set; }
        public string QueueUrlEn { get; set; }
    }
}
