/*
 * Describes a risk assessment tied to a specialty and country, with title, description, image, a
 * booking flag and its Advices.
 */
using System.Collections.Generic;

namespace PHR_MVVM.Business.Models.RiskAssessment
{
    public class AssessmentOfSpeciality
    {
        public int id { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        public string image { get; set; }
        public bool booking { get; set; }
        public int speciality_id { get; set; }
        public int country_id { get; set; }
        public List<Advices> advices { get; set; }
    }
}
