/*
 * Holds one lab result row entirely as strings, including result, min and max, so nothing here
 * parses or compares them.
 */
namespace PHR_MVVM.Models.InnerPage
{
    public class LabComponentUIModel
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
