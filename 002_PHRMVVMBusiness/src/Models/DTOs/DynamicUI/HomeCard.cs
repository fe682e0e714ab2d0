/*
 * Describes one configurable home-screen card with Arabic and English text and links, styling
 * strings and navigation data. Name, Body and HyperLink pick the current language on each read.
 * IsVisible combines the active flag with the guest state.
 */
using CustomActions.Common.Cache;
using System;

namespace PHR_MVVM.Business.Models.DTOs.DynamicUI
{
    public class HomeCard
    {
        public int Id { get; set; }
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public string BodyAr { get; set; }
        public string BodyEn { get; set; }
        public string BackGroundColor { get; set; }
        public string BorderColor { get; set; }
        public string BackGroundImage { get; set; }
        public string TextColor { get; set; }
        public int NavigationTypeId { get; set; }
        public string NavigationTypeName { get; set; }
        public string ArHyperLink { get; set; }
        public string EnHyperLink { get; set; }
        public DateTime EndDate { get; set; }
        public bool IsNew { get; set; }
        public bool IsActive { get; set; }
        public bool ForloginUser { get; set; }
        /// <summary>
        /// Inactive cards are always hidden. An active card with ForloginUser set shows only when
        /// ApplicationProperties.IsGuest is false, and any other active card shows. For example,
        /// IsActive true, ForloginUser true and a guest session give false. EndDate is not
        /// consulted.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                if (!IsActive)
                    return false;
                if (ForloginUser)
                {
                    if (!ApplicationProperties.IsGuest)
                        return true;
                    else
                        return false;
                }
                else
                    return true;
            }
        }
        public string Body => ApplicationProperties.Language == "ar" ? BodyAr : BodyEn;
        public string Name => ApplicationProperties.Language == "ar" ? NameAr : NameEn;
        public string HyperLink => ApplicationProperties.Language == "ar" ? ArHyperLink : EnHyperLink;
    }
}
