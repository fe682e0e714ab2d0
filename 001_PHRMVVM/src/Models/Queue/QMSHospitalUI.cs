/*
 * Bindable hospital entry for queue selection, with Arabic and English names, number and queue
 * URLs in both languages, and a selection flag.
 */
using CustomActions.Common;
using CustomActions.Common.Cache;

namespace PHR_MVVM.Models.Queue
{
    public class QMSHospitalUI : BaseModel
    {

        public int Id { get; set; }


        /// <summary>
        /// Name is computed from Language, giving ArName for "ar" and EnName otherwise. The setter
        /// discards its value, so assigning Name changes nothing.
        /// </summary>
        public string Name { get => CustomActions.Common.Cache.ApplicationProperties.Language == "ar" ? ArName : EnName; set => _ = value; }
        public string ArName { get; set; }
        public string EnName { get; set; }
        public bool IsNewQMS { get; set; }
        public string NumberUrlEn { get; set; }
        public string NumberUrlAr { get; set; }
        public string QueueUrlEn { get; set; }
        public string QueueUrlAr { get; set; }

        public string MonitorQueueURL => CustomActions.Common.Cache.ApplicationProperties.Language == "ar" ? QueueUrlAr : QueueUrlEn;

        private bool _IsSelected;
        /// <summary>
        /// Goes through SetProperty, unlike the auto-properties above.
        /// </summary>
        public bool IsSelected { get => _IsSelected; set => SetProperty(ref _IsSelected, value); }
    }
}
