/*
 * Describes a country by id and name. FrameBorderColor, IsSelected and TextColor go through
 * SetProperty, so bound views update when any of them changes. CountryId and CountryName are plain
 * and raise no change notification.
 */
using Prism.Mvvm;

namespace PHR_MVVM.Models.Booking
{
    public class CountryUIModel : BindableBase
    {
        public int CountryId { get; set; }
        public string CountryName { get; set; }
        public string FrameBorderColor
        {
            get { return frameBorderColor; }
            set => SetProperty(ref frameBorderColor, value);
        }
        private string frameBorderColor;


        public bool IsSelected { get => _IsSelected; set => SetProperty(ref _IsSelected, value); }
        private bool _IsSelected;


        private string textColor;

        public string TextColor
        {
            get { return textColor; }
            set => SetProperty(ref textColor, value);
        }
    }
}
