/*
 * Holds one lab result row: names in two languages, the result, its unit, normality and min and
 * max bounds, all as strings.
 */
using CustomActions.Common.Cache;

namespace PHR_MVVM.Models
{
    class LabResultModel
    { 
        public string enName { get; set; }

        public string arName { get; set; }

        public string result { get; set; }

        public string unit { get; set; }

        public string normality { get; set; }

        public string min { get; set; }

        public string max { get; set; }
    }
}
