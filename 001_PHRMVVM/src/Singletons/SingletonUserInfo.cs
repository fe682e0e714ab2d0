/*
 * Keeps the related accounts list in one lazily created, process-wide instance, with a flag that
 * starts true to mark the list for loading. Setting the flag does not touch the stored list, so
 * the old list stays readable until SetRelatedUsers replaces it.
 */
using PHR_MVVM.Business.Models.DTOs.Authentication;
using System.Collections.Generic;

namespace PHR_MVVM.Singletons
{
    public class SingletonUserInfo
    {
        private static SingletonUserInfo _currentInstance;
        private static readonly object padlock = new object();
        private static bool _relatedUsersNeedUpdate = true;

        private static List<RelatedAccountResponseDTO> _relatedUsers;

        private SingletonUserInfo()
        {
        }

        public static SingletonUserInfo CurrentInstance
        {
            get
            {
                lock (padlock)
                {
                    if (_currentInstance == null)
                    {
                        _currentInstance = new SingletonUserInfo();
                    }
                    return _currentInstance;
                }
            }
        }


        public void SetRelatedUsersNeedUpdateValue(bool relatedUsersNeedUpdateFromServer)
        {
            _relatedUsersNeedUpdate = relatedUsersNeedUpdateFromServer;
        }

        public bool IsRelatedUsersNeedUpdate()
        {
            return _relatedUsersNeedUpdate;
        }

        /// <summary>
        /// Stores the caller's reference without copying and leaves the flag as it is.
        /// </summary>
        public void SetRelatedUsers(List<RelatedAccountResponseDTO> dTOs)
        {
            _relatedUsers = dTOs;
        }

        public List<RelatedAccountResponseDTO> GetRelatedUsers()
        {
            return _relatedUsers;
        }

    }
}
