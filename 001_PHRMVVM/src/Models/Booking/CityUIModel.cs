/*
 * Describes a city by id, country id and two names. Only the two color strings notify through
 * SetProperty, so bound views refresh when they change. The id and name properties are plain and
 * raise nothing.
 */
using Prism.Mvvm;

namespace PHR_MVVM.Models.Booking
{
    public class CityUIModel : BindableBase
    {
        public int Id { get; set; }
        public int CountryId { get; set; }
        public string EnName { get; set; }
        public string Name { get; set; }

        private string frameBorderColor;

        public string FrameBorderColor
        {
            get { return frameBorderColor; }
            set => SetProperty(ref frameBorderColor, value);
        }
        private string textColor;

        public string TextColor
        {
            get { return textColor; }
            set => SetProperty(ref textColor, value);
        }
    }
}
