/*
 * Describes one offer for display, together with the hospitals that provide it. Text properties
 * pick Arabic or English by ApplicationProperties.Language, with empty-string fallbacks for name,
 * image and description, while prices, dates and the category ID are plain stored values.
 * Hospitals is a notifying collection of HospitalUI items, and each item carries its own selection
 * state.
 */
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using System;

namespace PHR_MVVM.Models.Offer
{
    public class OfferUIModel : BaseModel
    {
        public string Name
        {
            get
            {
                return ApplicationProperties.Language == "ar" ? NameAr ?? string.Empty : NameEn ?? string.Empty;
            }
        }

        public string Image
        {
            get
            {
                return ApplicationProperties.Language == "ar" ? ImageArUrl ?? string.Empty : ImageEnUrl ?? string.Empty;

            }
        }

        public string Description
        {
            get
            {
                return ApplicationProperties.Language == "ar" ? DescriptionAr ?? string.Empty : DescriptionEn ?? string.Empty;

            }
        }


        public string Currency
        {
            get
            {
                // Lowercases Location, so "ksa" in any letter case gives SAR, and any other value,
                // or null, gives EGP.
                if (ApplicationProperties.Location?.ToLower() == "ksa")
                    return Resource.SAR;
                else
                    return Resource.EGP;
            }
        }

        public string EndDate
        {
            get
            {
                // Recomputed on each read from ToDate through DateHelper.ConvertDateToString.
                return CustomActions.Common.DateHelper.ConvertDateToString(ToDate);
            }
        }

        /// <summary>
        /// The current-culture text of DiscountPercentage, passed through ConvertNumberToArabic,
        /// with "%" appended.
        /// </summary>
        public string Discount { get { return CustomActions.Common.DateHelper.ConvertNumberToArabic(DiscountPercentage.ToString()) + "%"; } }

        public int Id { get; set; }

        public string NameAr { get; set; }

        public string NameEn { get; set; }

        public string DescriptionAr { get; set; }

        public string DescriptionEn { get; set; }

        public string ImageArUrl { get; set; }

        public string ImageEnUrl { get; set; }

        public int CategoryId { get; set; }

        public string CategoryName
        {
            get
            {
                // Unlike Name, this has no empty-string fallback, so a null CategoryNameAr or
                // CategoryNameEn comes back as null.
                if (ApplicationProperties.Language == "ar")
                    return CategoryNameAr;
                else
                    return CategoryNameEn;

            }
        }

        public string CategoryNameAr { get; set; }

        public string CategoryNameEn { get; set; }

        public DateTime FromDate { get; set; }

        public DateTime ToDate { get; set; }

        public float OldPrice { get; set; }

        public float NewPrice { get; set; }

        public float DiscountPercentage { get; set; }

        public bool IsTopOffer { get; set; }
        private System.Collections.ObjectModel.ObservableCollection<HospitalUI> hospitals;
        /// <summary>
        /// Assigning a new collection notifies bindings. Adding or removing items is reported by
        /// the ObservableCollection itself, not by this setter.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<HospitalUI> Hospitals
        {
            get { return hospitals; }
            set
            {
                SetProperty(ref hospitals, value);
            }
        }
    }

    /// <summary>
    /// One hospital that offers the offer. Name shows the short names with an empty-string fallback
    /// and does not read NameAr or NameEn.
    /// </summary>
    public class HospitalUI : BaseModel
    {

        public int Id { get; set; }
        public string Name
        {
            get
            {
                return ApplicationProperties.Language == "ar" ? ShortNameAr ?? string.Empty : ShortNameEn ?? string.Empty;
            }
        }

        public string NameAr { get; set; }

        public string NameEn { get; set; }

        public string ShortNameAr { get; set; }

        public string ShortNameEn { get; set; }

        private bool _isSelected;

        /// <summary>
        /// Selection state in a hospital list, notified through SetProperty.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                SetProperty(ref _isSelected, value);
            }
        }


    }

}
