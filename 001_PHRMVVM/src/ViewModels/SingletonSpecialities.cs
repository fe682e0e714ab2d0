/*
 * Caches the specialities list in a static field, with a flag that starts true and tells callers
 * to refetch it.
 */
using PHR_MVVM.Business.Models.DTOs;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PHR_MVVM.ViewModels
{
    public class SingletonSpecialities
    {
        private static SingletonSpecialities _currentInstance;

        private static readonly object padlock = new object();

        private static bool _specialitiesNeedUpdate = true;
        private static List<SpecialityDTOModel> _specialities;

        private SingletonSpecialities() { }

        public static SingletonSpecialities CurrentInstance
        {
            get
            {
                // Creates the instance lazily under a lock so concurrent first calls share one
                // object.
                lock (padlock)
                {
                    if (_currentInstance == null)
                    {
                        _currentInstance = new SingletonSpecialities();
                    }

                    return _currentInstance;
                }
            }
        }

        public bool IsSpecialitiesNeedUpdate()
        {
            return _specialitiesNeedUpdate;
        }

        public void SetSpecialitiesNeedUpdateValue(bool needUpdateFromServer)
        {
            if (needUpdateFromServer)
            {
                // Swaps in a new empty list instead of clearing the old one. Lists already
                // returned to callers keep their items, and GetSpecialities returns an empty list
                // rather than null.
                _specialities = new List<SpecialityDTOModel>();
            }
            _specialitiesNeedUpdate = needUpdateFromServer;
        }
        public void SetSpecialities(List<SpecialityDTOModel> specialities)
        {
            // Keeps the caller's list reference; the flag changes only through
            // SetSpecialitiesNeedUpdateValue.
            _specialities = specialities;
        }
        public List<SpecialityDTOModel> GetSpecialities()
        {
            return _specialities;
        }
    }
}
