/*
 * Caches offer categories and hot offers in static fields, each with a refetch flag that starts
 * true. Marking either set stale empties its collection in place, while passing false leaves the
 * data as it is. The Set methods store the caller's references without touching the flags.
 */
using PHR_MVVM.Business.Models.DTOs.Offer;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace PHR_MVVM.ViewModels
{
    public class SingletonOffer
    {
        private static SingletonOffer _currentInstance;

        private static readonly object padlock = new object();

        private static bool _OfferCategoriesNeedUpdate = true;
        private static bool _HotOfferNeedUpdate = true;
        private static List<OfferCategoryModel> _OfferCategoriesUIModel;
        private static ObservableCollection<OfferModel> _HotOfferUIModel;

        private SingletonOffer() { }

        public static SingletonOffer CurrentInstance
        {
            get
            {
                // Creates the single instance lazily under a lock so concurrent first calls share
                // it.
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
        public void SetOfferCategoriesNeedUpdateValue(bool needUpdateFromServer)
        {
            if (needUpdateFromServer)
            {
                // The null-conditional clear does nothing before the first SetOfferCategories.
                // Afterwards it empties the very list a caller passed in.
                _OfferCategoriesUIModel?.Clear();
            }
            _OfferCategoriesNeedUpdate = needUpdateFromServer;
        }
        public bool IsOfferCategoriesNeedUpdate()
        {
            return _OfferCategoriesNeedUpdate;
        }
        public void SetOfferCategories(List<OfferCategoryModel> OfferCategoriesResponseModel)
        {
            _OfferCategoriesUIModel = OfferCategoriesResponseModel;
        }
        public List<OfferCategoryModel> GetOfferCategories()
        {
            return _OfferCategoriesUIModel;
        }
        public void SetHotOfferNeedUpdateValue(bool needUpdateFromServer)
        {
            if (needUpdateFromServer)
            {
                // Same in-place clear for the hot offers collection. A bound view showing that
                // collection is notified and empties too.
                _HotOfferUIModel?.Clear();
            }
            _HotOfferNeedUpdate = needUpdateFromServer;
        }
        public bool IsHotOfferNeedUpdate()
        {
            return _HotOfferNeedUpdate;
        }
        public void SetHotOffer(ObservableCollection<OfferModel> HotOfferResponseModel)
        {
            // Keeps the caller's collection reference, so a later stale mark clears that same
            // collection.
            _HotOfferUIModel = HotOfferResponseModel;
        }
        public ObservableCollection<OfferModel> GetHotOffer()
        {
            return _HotOfferUIModel;
        }
    }
}
