/*
 * Describes one day, with its name, its date and the collection of patterns bound for that day.
 */
using System;
using Prism.Mvvm;
using System.Collections.ObjectModel;

namespace PHR_MVVM.Models.Booking
{
    public class DayUIModel : BindableBase
    {
        public string DayName { get; set; }
        public DateTime DayDate { get; set; }
        /// <summary>
        /// The field is public, so code that writes it directly bypasses SetProperty and raises no
        /// change for Pattern.
        /// </summary>
        public ObservableCollection<DoctorHospitalPatternUIModel> _pattern;
        public ObservableCollection<DoctorHospitalPatternUIModel> Pattern
        {
            get
            {
                return _pattern;
            }
            set => SetProperty(ref _pattern, value);
        }
    }
}
