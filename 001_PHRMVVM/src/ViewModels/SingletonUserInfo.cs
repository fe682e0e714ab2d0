/*
 * Caches the list of related accounts in a static field, with a refetch flag that starts true.
 * Setting the flag never clears the list, so the old accounts stay readable until SetRelatedUsers
 * replaces them.
 */
using PHR_MVVM.Business.Models.DTOs.Authentication;
using System.Collections.Generic;

namespace PHR_MVVM.ViewModels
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
                // Creates the instance lazily under a lock so concurrent first calls share one
                // object.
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

        public void SetRelatedUsers(List<RelatedAccountResponseDTO> dTOs)
        {
            // Stores the caller's list reference; GetRelatedUsers returns null until this has been
            // called.
            _relatedUsers = dTOs;
        }

        public List<RelatedAccountResponseDTO> GetRelatedUsers()
        {
            return _relatedUsers;
        }
    }
}
