/*
 * YearMonth is the header for one month's group of timeline entries, and TimelineGroupListUIModel
 * is that group, with Groups returning the list itself.
 */
using Prism.Mvvm;
using System.Collections.Generic;

namespace PHR_MVVM.Models.MedicalHistory
{
    public class YearMonth : BindableBase
    {
        public string Year { get; set; }
        public string Month { get; set; }
        /// <summary>
        /// Headers start visible, and BindableBase's SetProperty notifies only when the value
        /// actually changes.
        /// </summary>
        private bool isYearMonthVisible = true;
        public bool IsYearMonthVisible
        {
            get { return isYearMonthVisible; }
            set
            {
                SetProperty(ref isYearMonthVisible, value);
            }
        }
    }
    public class TimelineGroupListUIModel : List<TimeLineByCategoryUIModel>
    {
        public YearMonth YearMonth { get; set; }
        public List<TimeLineByCategoryUIModel> Groups { get => this; }
    }
}
