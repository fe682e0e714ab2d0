/*
 * Wraps a list of slots together with a status string.
 */
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Language;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PHR_MVVM.Business.Models.DTOs.Reservation
{
    public class SlotDTOModel
    {
        public string Status { get; set; }
        public List<Slot> Slots { get; set; }


    }
}
