/*
 * Holds the care calendar records and today's reminders in one lazily created instance, so pages
 * can reuse what was last loaded. Each data set has its own need-update flag, and both flags start
 * true. A caller checks the flag, loads the data, stores it with the matching setter and then sets
 * the flag to false. Setting a flag back to true empties the stored collection in place, so any
 * code still holding that reference sees it emptied. The data and flags live in static fields,
 * which are read and written through the single instance.
 */
using PHR_MVVM.Business.Models.CareCalendar;
using PHR_MVVM.Business.Models.DTOs.CareCalendar;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PHR_MVVM.Singletons
{
    public class SingletonCareCalendar
    {
        //Singleton Code
        private static readonly object padlock = new object();
        private static SingletonCareCalendar _currentInstance;
        public static SingletonCareCalendar CurrentInstance
        {
            get
            {

                // The lock makes the null check and the creation one step, so two threads asking
                // at once still get the same instance.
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
        private SingletonCareCalendar()
        {}

        private static bool _recordsNeedUpdate = true;

        private static bool _TodayReminderNeedUpdate = true;

        public void SetTodayRemindersNeedUpdateValue(bool needUpdateFromServer)
        {
            // Passing false only records the flag and leaves the cached reminders intact. Passing
            // true with no stored collection only sets the flag.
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

        /// <summary>
        /// Holds the caller's list by reference and is null until SetRecords is first called.
        /// </summary>
        private static List<CareCalendarRecordModel> _CareCalendarRecordsList;
        private static ObservableCollection<TodayReminderModel> _todayReminders;
        
        public void SetTodayRemindersRecords(ObservableCollection<TodayReminderModel> todayRemindersList)
        {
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
            return _CareCalendarRecordsList;
        }
    }
}
