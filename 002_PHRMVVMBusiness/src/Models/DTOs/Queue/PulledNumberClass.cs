/*
 * Pairs a pulled queue number, kept as a string, with whether it has been served.
 */
using System.Collections.Generic;

namespace PHR_MVVM.Business.Models.DTOs.Queue
{
    public class PulledNumberClass
    {
        public string PulledNumber { get; set; }
        public bool IsServed { get; set; }
    }
}
