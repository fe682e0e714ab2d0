/*
 * Caches the risk assessment specialities in a static field, with a refetch flag that starts true.
 */
using PHR_MVVM.Business.Models.RiskAssessment;
using System.Collections.ObjectModel;

namespace PHR_MVVM.ViewModels
{
    public class SingletonRiskSpecialities
    {
        private static SingletonRiskSpecialities _currentInstance;

        private static readonly object padlock = new object();

        private static bool _riskSpecialitiesNeedUpdate = true;

        private static ObservableCollection<Specialities> _riskSpecialities;

        private SingletonRiskSpecialities() { }

        public static SingletonRiskSpecialities CurrentInstance
        {
            get
            {
                // Creates the instance lazily under a lock so concurrent first calls share one
                // object.
                lock (padlock)
                {
                    if (_currentInstance == null)
                    {
                        _currentInstance = new SingletonRiskSpecialities();
                    }

                    return _currentInstance;
                }
            }
        }

        public bool IsRiskSpecialitiesNeedUpdate()
        {
            return _riskSpecialitiesNeedUpdate;
        }

        public void SetRiskSpecialitiesNeedUpdateValue(bool needUpdateFromServer)
        {
            if (needUpdateFromServer)
            {
                // Replaces the cache with a new empty collection rather than clearing the old one.
                // Collections handed out earlier keep their items, and GetSpecialities then
                // returns the empty collection instead of null.
                _riskSpecialities = new ObservableCollection<Specialities>();
            }
            _riskSpecialitiesNeedUpdate = needUpdateFromServer;
        }
        public void SetRiskSpecialities(ObservableCollection<Specialities> riskSpecialities)
        {
            // Stores the caller's reference and leaves the flag unchanged.
            _riskSpecialities = riskSpecialities;
        }
        public ObservableCollection<Specialities> GetSpecialities()
        {
            return _riskSpecialities;
        }
    }
}
