/*
 * Holds one medication entry for display: name, state, start date and optional end date,
 * instructions, physician and two lists of media files. The dates and both lists go through
 * SetProperty, while the text fields are plain auto-properties, and UserId is read live from
 * ApplicationProperties. The date and list members have the same shape as in InnerPageModel and
 * DiagnoseUIModel.
 */
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;

namespace PHR_MVVM.Models.InnerPage
{
    public class MedicationUIModel : BaseModel
    {
        public long ID { get; set; }
        public string MedicationName { get; set; }
        public string State { get; set; }
        private DateTime startDate;
        public DateTime StartDate
        {
            set
            {
                SetProperty(ref startDate, value);
            }
            get
            {
                return startDate;
            }
        }

        private DateTime? endDate;
        /// <summary>
        /// This is nullable, so an entry with no end date holds null here rather than a default
        /// date.
        /// </summary>
        public DateTime? EndDate
        {
            set
            {
                SetProperty(ref endDate, value);
            }
            get
            {
                return endDate;
            }
        }

        public string Instructions { get; set; }

        public string PhysicianName { get; set; }
        public string UserId
        {
            get
            {
                return ApplicationProperties.UserID;
            }
        }

        /// <summary>
        /// Both lists start null and are only replaced through their setters; nothing here creates
        /// them.
        /// </summary>
        private ObservableCollection<MediaFileUIModel> mediaFiles;
        public ObservableCollection<MediaFileUIModel> MediaFiles
        {
            set
            {
                SetProperty(ref mediaFiles, value);
            }
            get
            {
                return mediaFiles;
            }
        }
        private ObservableCollection<MediaFileUIModel> _DocsFiles;
        public ObservableCollection<MediaFileUIModel> DocsFiles
        {
            set
            {
                SetProperty(ref _DocsFiles, value);
            }
            get
            {
                return _DocsFiles;
            }
        }
    }
}
