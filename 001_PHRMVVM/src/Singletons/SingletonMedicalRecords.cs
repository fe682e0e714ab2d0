/*
 * Keeps the medical records timeline, the patient list and the record type list in one lazily
 * created instance. Each has a need-update flag that starts true. Callers read a flag, fetch and
 * store the data with the matching setter, then clear the flag; raising a flag again empties what
 * is cached. The two observable collections are cleared in place, so bound views are notified and
 * emptied. The timeline object is kept, but its sync date and history list are reset. All of this
 * state is static and shared through the single instance.
 */
using PHR_MVVM.Business.Models.InnerPage;
using PHR_MVVM.Models.InnerPage;
using System.Collections.ObjectModel;

namespace PHR_MVVM.Singletons
{
    public class SingletonMedicalRecords
    {
        //Singleton Code
        private static readonly object padlock = new object();
        private static SingletonMedicalRecords _currentInstance;
        public static SingletonMedicalRecords CurrentInstance
        {
            get
            {

                // The lock makes the check and the creation atomic, so concurrent first callers
                // get one instance.
                lock (padlock)
                {
                    if (_currentInstance == null)
                    {
                        _currentInstance = new SingletonMedicalRecords();
                    }

                    return _currentInstance;
                }
            }
        }
        private SingletonMedicalRecords()
        { }

        private static bool _PateintsNeedUpdate = true;

        private static bool _recordsNeedUpdate = true;

        private static bool _TypesNeedUpdate = true;

        public void SetRecordsNeedUpdateValue(bool needUpdateFromServer)
        {
            // Example: with a stored timeline, SetRecordsNeedUpdateValue(true) blanks LastSyncDate
            // and empties MedicalHistoryData on that same object; a null history list is skipped
            // by the ?. operator. SetRecordsNeedUpdateValue(false) leaves both untouched.
            if (needUpdateFromServer && _timelineResponseModel != null)
            {
                _timelineResponseModel.LastSyncDate = string.Empty;
                _timelineResponseModel?.MedicalHistoryData?.Clear();
            }

            _recordsNeedUpdate = needUpdateFromServer;
        }
        public void SetPatientsNeedUpdateValue(bool needUpdateFromServer)
        {
            // Clears the stored collection rather than replacing it, so a view bound to the same
            // ObservableCollection receives a reset notification.
            if (needUpdateFromServer && _PatientsCollection != null)
            {
                _PatientsCollection.Clear();
            }

            _PateintsNeedUpdate = needUpdateFromServer;
        }
        public void SetTypesNeedUpdateValue(bool needUpdateFromServer)
        {
            if (needUpdateFromServer && _medicalRecordTypesCollection != null)
            {
                _medicalRecordTypesCollection.Clear();
            }

            _TypesNeedUpdate = needUpdateFromServer;
        }


        public bool IsRecordsNeedUpdate()
        {
            return _recordsNeedUpdate;
        }
        public bool IsPatientsNeedUpdate()
        {
            return _PateintsNeedUpdate;
        }

        public bool IsTypesNeedUpdate()
        {
            return _TypesNeedUpdate;
        }
        /// <summary>
        /// All three stored values are held by reference and are null until their setter is first
        /// called.
        /// </summary>
        private static TimelineResponseModel _timelineResponseModel;
        private static ObservableCollection<PatientsUIModel> _PatientsCollection;
        private static ObservableCollection<MedicalRecordTypesUIModel> _medicalRecordTypesCollection;


        public void SetRecords(TimelineResponseModel timelineResponseModel)
        {
            _timelineResponseModel = timelineResponseModel;
        }
        public TimelineResponseModel GetRecords()
        {
            return _timelineResponseModel;
        }

        public void SetPatientsCollection(ObservableCollection<PatientsUIModel> pateints)
        {
            _PatientsCollection = pateints;
        }
        public ObservableCollection<PatientsUIModel> GetPatients()
        {
            return _PatientsCollection;
        }
        

        public void SetTypesCollection(ObservableCollection<MedicalRecordTypesUIModel> types)
        {
            _medicalRecordTypesCollection = types;
        }
        public ObservableCollection<MedicalRecordTypesUIModel> GetTypes()
        {
            return _medicalRecordTypesCollection;
        }
    }
}
