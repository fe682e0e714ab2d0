/*
 * Caches the specialities list in one lazily created, process-wide instance, with a flag that
 * starts true to mark the list for reloading. SetSpecialities rewrites each item's image path
 * before storing the list, and the getter returns that stored reference.
 */
using CustomActions.Common.Config;
using PHR_MVVM.Business.Models.DTOs;
using System.Collections.Generic;

namespace PHR_MVVM.Singletons
{
    public class SingletonSpecialities
    {
        private static SingletonSpecialities _currentInstance;
        private static readonly object padlock = new object();
        private static bool _specialitiesNeedUpdate = true;

        private static List<SpecialityDTOModel> _specialities;

        private SingletonSpecialities()
        {
        }

        public static SingletonSpecialities CurrentInstance
        {
            get
            {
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

        /// <summary>
        /// Setting true swaps in a new empty list rather than clearing the old one, so lists handed
        /// out earlier keep their items.
        /// </summary>
        public void SetSpecialitiesNeedUpdateValue(bool needUpdateFromServer)
        {
            if (needUpdateFromServer)
            {
                _specialities = new List<SpecialityDTOModel>();
            }
            _specialitiesNeedUpdate = needUpdateFromServer;
        }

        /// <summary>
        /// Mutates the passed items in place: a non-empty ImagePath "abc" becomes
        /// URI.BaseURLSpiciality + "abc.png", and a null or empty one becomes DefaultSpecialty.png.
        /// An item already holding a full path gets the prefix and suffix again. A null list throws
        /// on ForEach.
        /// </summary>
        public void SetSpecialities(List<SpecialityDTOModel> specialities)
        {
            specialities.ForEach((SpecialityDTOModel spec) =>
            {
                if (!string.IsNullOrEmpty(spec.ImagePath))
                {
                    spec.ImagePath = URI.BaseURLSpiciality + spec.ImagePath + ".png";
                }
                else
                {
                    spec.ImagePath = "DefaultSpecialty.png";
                }
            });

            _specialities = specialities;
        }

        public List<SpecialityDTOModel> GetSpecialities()
        {
            return _specialities;
        }
    }
}
