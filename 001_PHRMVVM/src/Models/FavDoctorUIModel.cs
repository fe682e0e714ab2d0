

/*
 * Holds a favourite doctor for a list, with default logos by gender, a heart icon, dimming for
 * unavailable doctors and an average rating.
 */
namespace PHR_MVVM.Models
{
    public class FavDoctorUIModel : BaseModel
    {
        private string _Logo;
        public long DoctorID { get; set; }
        public string DoctorName { get; set; }
        /// <summary>
        /// Returns the stored logo when non-empty; otherwise GenderId picks a default: null gives
        /// GDefault.png, 1 gives MaleDoctor.png, and any other value, say 2, gives
        /// FemaleDoctor.png. Changing GenderId raises no notification for Logo.
        /// </summary>
        public string Logo
        {
            get
            {
                if (string.IsNullOrEmpty(_Logo))
                {
                    if (GenderId == null)
                        return "GDefault.png";
                    if (GenderId.Value == 1)
                        return "MaleDoctor.png";

                    return "FemaleDoctor.png";
                }
                return _Logo;

            }
            set { SetProperty(ref _Logo, value); }
        }
        public int? SpecialtyId { get; set; }
        public string TitleRelatedToGender { get; set; }
        public int RateValue { get; set; }  = 3;
        public string RateFrom { get; set; } = "from 522 Patients";
        public bool RateFromVisible { get; set; } = true;
        public int? GenderId { get; set; }

        private string iconType = "fillheart.png";
        public string IconType
        {
            get { return iconType; }
            set { SetProperty(ref iconType, value); }
        }
        public bool IsAvailable { get; set; }
        /// <summary>
        /// Gives 0.5 when IsAvailable is false and 1 otherwise; computed on each read, and
        /// IsAvailable does not notify.
        /// </summary>
        public double Opacity
        {
            get
            {
                if (IsAvailable == false)
                    return 0.5;

                return 1;
            }
        }
        public decimal? DoctorAverageRate { get; set; }
        /// <summary>
        /// Read-only alias of DoctorAverageRate, null when that is null.
        /// </summary>
        public decimal? DoctorRate { get { return DoctorAverageRate; } }
        public string NoRatingUser { get; set; }
    }
}
