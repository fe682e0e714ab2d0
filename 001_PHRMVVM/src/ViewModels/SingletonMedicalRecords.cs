/*
 * Caches the medical timeline response in a static field, with a flag that starts true and tells
 * callers to reload from the server.
 */
using PHR_MVVM.Business.Models.InnerPage;

namespace PHR_MVVM.ViewModels
{
    public class SingletonMedicalRecords
    {
    	private static SingletonMedicalRecords _currentInstance;

		private static readonly object padlock = new object();

		private static bool _recordsNeedUpdate = true;
		private static TimelineResponseModel _timelineResponseModel;

		private SingletonMedicalRecords() { }

    	public static SingletonMedicalRecords CurrentInstance
    	{
    		get
    		{
				// Creates the instance lazily under a lock so concurrent first calls share one
				// object.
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

        
		public void SetRecordsNeedUpdateValue(bool needUpdateFromServer)
        {
            // Marking the data stale keeps the same timeline object but sets LastSyncDate to an
            // empty string and empties MedicalHistoryData in place, so anyone holding that object
            // sees the reset. Before the first SetRecords nothing is changed.
            if (needUpdateFromServer && _timelineResponseModel != null)
            {
                _timelineResponseModel.LastSyncDate = string.Empty;
                _timelineResponseModel?.MedicalHistoryData?.Clear();
            }
            _recordsNeedUpdate = needUpdateFromServer;
        }

        public bool IsRecordsNeedUpdate()
        {
            return _recordsNeedUpdate;
        }

        public void SetRecords(TimelineResponseModel timelineResponseModel)
        {
            // Stores the caller's reference as given; the flag is not changed here.
            _timelineResponseModel = timelineResponseModel;
        }

        public TimelineResponseModel GetRecords()
        {
            return _timelineResponseModel;
        }
    }
}
