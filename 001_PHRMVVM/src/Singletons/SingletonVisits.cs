/*
 * Caches the visits-with-manual-records collection in one lazily created, process-wide instance,
 * with a flag starting true that marks it for reload. Setting the flag true empties the current
 * collection in place, while storing a new collection leaves the flag unchanged.
 */
using PHR_MVVM.Business.Models.InnerPage;
using System.Collections.ObjectModel;

namespace PHR_MVVM.Singletons
{
    public class SingletonVisits
    {
        private static SingletonVisits _currentInstance;
        private static readonly object padlock = new object();
        private static bool _visitsWithManualRecordsNeedUpdate = true;

        private static ObservableCollection<VistsAndManualResponseModel> _vistsWithManualEntriesResponseModel;

        private SingletonVisits()
        {
        }

        /// <summary>
        /// Lock-guarded lazy creation; every read takes padlock, so only one instance is ever
        /// built.
        /// </summary>
        public static SingletonVisits CurrentInstance
        {
            get
            {
                lock (padlock)
                {
                    if (_currentInstance == null)
                    {
                        _currentInstance = new SingletonVisits();
                    }
                    return _currentInstance;
                }
            }
        }

        /// <summary>
        /// A null collection is skipped; clearing the ObservableCollection raises a reset, so any
        /// view bound to that same object is emptied too.
        /// </summary>
        public void SetRecordsNeedUpdateValue(bool needUpdateFromServer)
        {
            if (needUpdateFromServer && _vistsWithManualEntriesResponseModel != null)
            {
                _vistsWithManualEntriesResponseModel?.Clear();
            }
            _visitsWithManualRecordsNeedUpdate = needUpdateFromServer;
        }

        public bool IsRecordsNeedUpdate()
        {
            return _visitsWithManualRecordsNeedUpdate;
        }

        /// <summary>
        /// Replaces the stored reference as given, without copying.
        /// </summary>
        public void SetRecords(ObservableCollection<VistsAndManualResponseModel> vistsWithManualEntriesResponseModel)
        {
            _vistsWithManualEntriesResponseModel = vistsWithManualEntriesResponseModel;
        }

        /// <summary>
        /// Returns the stored reference, null until SetRecords is first called.
        /// </summary>
        public ObservableCollection<VistsAndManualResponseModel> GetVisitsWithManualRecords()
        {
            return _vistsWithManualEntriesResponseModel;
        }

    }
}
