/*
 * Caches offer categories and hot offers in one lazily created instance, with a needs-update flag
 * for each list. All fields are static, so the cache and flags are process-wide; both flags start
 * true and change only through their setters. The class loads nothing itself: it stores and hands
 * out whatever list references callers pass. Only CurrentInstance takes the lock; the getters and
 * setters run without it.
 */
using PHR_MVVM.Business.Models.DTOs.Offer;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PHR_MVVM.Singletons
{
    public class SingletonOffer
    {
        private static SingletonOffer _currentInstance;
        private static readonly object padlock = new object();
        private static bool _OfferCategoriesNeedUpdate = true;
        private static bool _HotOfferNeedUpdate = true;

        private static List<OfferCategoryModel> _OfferCategoriesUIModel;

        private static ObservableCollection<OfferModel> _HotOfferUIModel;

        private SingletonOffer()
        {
        }

        /// <summary>
        /// Creates the instance on first read under padlock, so two threads cannot both create one;
        /// every later read still takes the lock.
        /// </summary>
        public static SingletonOffer CurrentInstance
        {
            get
            {
                lock (padlock)
                {
                    if (_currentInstance == null)
                    {
                        _currentInstance = new SingletonOffer();
                    }
                    return _currentInstance;
                }
            }
        }

        #region Offer Category


        /// <summary>
        /// Setting true clears the stored list in place, skipping a null list, so any caller
        /// holding that same list object sees it emptied; setting false leaves the list as it is.
        /// </summary>
        public void SetOfferCategoriesNeedUpdateValue(bool needUpdateFromServer)
        {
            if (needUpdateFromServer)
            {
                _OfferCategoriesUIModel?.Clear();
            }
            _OfferCategoriesNeedUpdate = needUpdateFromServer;
        }

        public bool IsOfferCategoriesNeedUpdate()
        {
            return _OfferCategoriesNeedUpdate;
        }

        /// <summary>
        /// Stores the caller's list reference without copying and leaves the update flag unchanged,
        /// so the flag is set separately.
        /// </summary>
        public void SetOfferCategories(List<OfferCategoryModel> OfferCategoriesResponseModel)
        {
            _OfferCategoriesUIModel = OfferCategoriesResponseModel;
        }

        public List<OfferCategoryModel> GetOfferCategories()
        {
            return _OfferCategoriesUIModel;
        }

        #endregion

        #region Hot Offer


        /// <summary>
        /// Same rule as for categories; clearing the ObservableCollection raises a reset for
        /// anything observing that collection.
        /// </summary>
        public void SetHotOfferNeedUpdateValue(bool needUpdateFromServer)
        {
            if (needUpdateFromServer)
            {
                _HotOfferUIModel?.Clear();
            }
            _HotOfferNeedUpdate = needUpdateFromServer;
        }

        public bool IsHotOfferNeedUpdate()
        {
            return _HotOfferNeedUpdate;
        }

        /// <summary>
        /// Stores the reference as given; the hot-offer flag is not touched.
        /// </summary>
        public void SetHotOffer(ObservableCollection<OfferModel> HotOfferResponseModel)
        {
            _HotOfferUIModel = HotOfferResponseModel;
        }

        public ObservableCollection<OfferModel> GetHotOffer()
        {
            return _HotOfferUIModel;
        }
        #endregion
    }
}
