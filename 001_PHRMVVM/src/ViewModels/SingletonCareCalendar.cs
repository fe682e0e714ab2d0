/*
 * Caches care calendar records and today's reminders in static fields that live for the whole
 * process. Each has a flag that tells callers whether to fetch fresh data from the server. Both
 * flags start true, so the first reader fetches. Storing data never changes a flag; a flag moves
 * only through its own setter. Marking data stale empties the cached collection in place.
 */
using PHR_MVVM.Business.Models.CareCalendar;
using PHR_MVVM.Business.Models.DTOs.CareCalendar;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PHR_MVVM.ViewModels
{
    public class SingletonCareCalendar
    {
        private static SingletonCareCalendar _currentInstance;
        private static readonly object padlock = new object();
        private static bool _recordsNeedUpdate = true;
        private static bool _TodayReminderNeedUpdate = true;
        private static List<CareCalendarRecordModel> _CareCalendarRecordsList;
        private static ObservableCollection<TodayReminderModel> _todayReminders;
        private SingletonCareCalendar() { }
        public static SingletonCareCalendar CurrentInstance
        {
            get
            {
                // Creates the single instance lazily under a lock, so concurrent first calls get
                // the same object. All state is static, so the instance only serves as an access
                // point.
                lock (padlock)
                {
                    if (_currentInstance == null)
                    {
                        _currentInstance = new SingletonCareCalendar();
                    }
                    return _currentInstance;
                }
            }
        }
        public void SetTodayRemindersNeedUpdateValue(bool needUpdateFromServer)
        {
            // Clear changes the stored collection itself, so a view or caller still holding that
            // reference also sees it emptied. Passing false leaves the data as it is.
            if (needUpdateFromServer && _todayReminders != null)
            {
                _todayReminders?.Clear();
            }
            _TodayReminderNeedUpdate = needUpdateFromServer;
        }
        public void SetRecordsNeedUpdateValue(bool needUpdateFromServer)
        {
            if (needUpdateFromServer && _CareCalendarRecordsList != null)
            {
                // Same in-place clear for the records list; before the first SetRecords there is
                // nothing to clear.
                _CareCalendarRecordsList?.Clear();
            }
            _recordsNeedUpdate = needUpdateFromServer;
        }
        public bool IsTodayRemindersNeedUpdate()
        {
            return _TodayReminderNeedUpdate;
        }
        public bool IsRecordsNeedUpdate()
        {
            return _recordsNeedUpdate;
        }
        public void SetTodayRemindersRecords(ObservableCollection<TodayReminderModel> todayRemindersList)
        {
            // Stores the caller's reference rather than a copy, so the caller's later edits appear
            // here, and a later stale mark empties the caller's collection too.
            _todayReminders = todayRemindersList;
        }
        public ObservableCollection<TodayReminderModel> GetTodayReminders()
        {
            return _todayReminders;
        }
        public void SetRecords(List<CareCalendarRecordModel> careCalendarRecordsList)
        {
            _CareCalendarRecordsList = careCalendarRecordsList;
        }
        public List<CareCalendarRecordModel> GetRecords()
        {
            // Returns null until SetRecords has been called.
            return _CareCalendarRecordsList;
        }
    }
}
