/*
 * Holds one inner-page entry: an id, an entity name, a description, a provider, a date and two
 * lists of media files. Date and both lists go through SetProperty, so replacing a whole list
 * passes through it. Edits made inside an ObservableCollection raise that collection's own events
 * instead.
 */
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;

namespace PHR_MVVM.Models.InnerPage
{
    public class InnerPageModel : BaseModel
    {
        public long ID { get; set; }

        public string EntityName { get; set; }

        public string Description { get; set; }

        public string Provider { get; set; }

        private DateTime date;
        public DateTime Date
        {
            set
            {
                SetProperty(ref date, value);
            }
            get
            {
                return date;
            }
        }

        /// <summary>
        /// UserId is read from ApplicationProperties.UserID on each access and is not stored.
        /// </summary>
        public string UserId
        {
            get
            {
                return ApplicationProperties.UserID;
            }
        }

        /// <summary>
        /// Neither list is created here, so both stay null until assigned and readers need a null
        /// check.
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
