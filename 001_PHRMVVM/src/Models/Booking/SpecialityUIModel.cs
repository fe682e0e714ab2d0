/*
 * Describes a speciality. The name and image path notify when they change. The id and the
 * availability flags are plain properties.
 */
namespace PHR_MVVM.Models.Booking
{
    public class SpecialityUIModel: BaseModel
    {

        private string _SpecialtyName;
        public string SpecialtyName
        {
            get => _SpecialtyName;
            set => SetProperty(ref _SpecialtyName, value);
        }

        private string _ImagePath;
        public string ImagePath
        {
            get => _ImagePath;
            set => SetProperty(ref _ImagePath, value);
        }

        public int SpecialityId { get; set; }

        /// <summary>
        /// IsPhysical and IsOnline are nullable, so "unknown" differs from false, while IsHomeCare
        /// is false when unset.
        /// </summary>
        public bool? IsPhysical { get; set; }
        public bool? IsOnline { get; set; }
        public bool IsHomeCare { get; set; }
    }
}
