/*
 * Carries SMS text, its language, an IsEgypt flag and the list of phone numbers to send it to.
 */
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Language;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PHR_MVVM.Business.Models.DTOs.Reservation
{
    public class SmsDTOModel
    {
        public string SmsText { get; set; }
        public string SmsLang { get; set; }
        public bool IsEgypt { get; set; }
        public List<string> PhonesList { get; set; }
    }
}
