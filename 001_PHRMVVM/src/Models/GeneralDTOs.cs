/*
 * Groups three bindable models: an action-list entry with title, icon, colours and a command; a
 * hospital entry whose names follow the app language; and a setting entry with a selection flag.
 * Properties set through SetProperty raise change notifications, while the plain auto-properties
 * change on screen only when the item is rebound.
 */
using System.Windows.Input;
using Xamarin.Forms;
using PHR_MVVM.Models;
using CustomActions.Common.Cache;
using Prism.Mvvm;

namespace PHR_MVVM.Models
{
    public class GeneralActionListModel : BaseModel
    {
        private string actiontitle;
        private string icon;
        /// <summary>
        /// Entries start visible until IsVisible is set false.
        /// </summary>
        private bool isVisible = true;

        public string Actiontitle
        {
            get { return actiontitle; }
            set
            {
                this.SetProperty(ref actiontitle, value);
            }
        }
        public string Icon
        {
            get { return icon; }
            set
            {
                this.SetProperty(ref icon, value);
            }
        }
        public Color IconColor { get; set; }
        public Color LblColor { get; set; }
        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                this.SetProperty(ref isVisible, value);
            }
        }
        /// <summary>
        /// Command bound to the entry; null until assigned.
        /// </summary>
        public ICommand ActionCommand { get; set; }
    }

    public class GeneralHospitalModelUI : BaseModel
    {
        private bool _IsSelected;

        public string Name
        {
            // Picks ArName when ApplicationProperties.Language is "ar" and EnName otherwise,
            // turning a null name into an empty string so the binding never gets null.
            get { return ApplicationProperties.Language == "ar" ? ArName ?? string.Empty : EnName ?? string.Empty; }
        }
        public string ShortName
        {
            // Same language rule and null-to-empty handling as Name, over the short names.
            get { return ApplicationProperties.Language == "ar" ? ArShortName ?? string.Empty : EnShortName ?? string.Empty; }
        }
        public int BU_ID { get; set; }
        public int CountryId { get; set; }
        public string ArName { get; set; }
        public string EnName { get; set; }
        public string BusinessUnitName { get; set; }
        public bool IsActive { get; set; }
        public string CallCenterEmail { get; set; }
        public string DigitalMarketEmail { get; set; }
        public string ArShortName { get; set; }
        public string EnShortName { get; set; }
        public string MapLink { get; set; }
        /// <summary>
        /// Only a null HospitalLogoPath falls back to "DefaultHospital"; an empty string is
        /// returned unchanged.
        /// </summary>
        public string HospitalLogo
        {
            get
            {
                if (HospitalLogoPath == null)
                    return "DefaultHospital";


                return HospitalLogoPath;
            }
        }
        public string HospitalLogoPath { get; set; }
        public string NeighborhoodEn { get; set; }
        public string NeighborhoodAr { get; set; }
        public string StreetEn { get; set; }
        public string StreetAr { get; set; }
        public bool ForIntegration { get; set; }
        public string OnlineConsultationCoordinatorEmail { get; set; }

        public bool IsSelected
        {
            get { return _IsSelected; }
            set { SetProperty(ref _IsSelected, value); }
        }
    }

    /// <summary>
    /// Derives straight from BindableBase rather than BaseModel; only IsSelected notifies.
    /// </summary>
    public class GeneralSettingModelUI : BindableBase
    {
        private bool _IsSelected;

        public string Name { get; set; }
        public string Icon { get; set; }
        public bool IconVisible { get; set; }

        public bool IsSelected
        {
            get => _IsSelected; 
            set => SetProperty(ref _IsSelected , value);
        }

    }

}
