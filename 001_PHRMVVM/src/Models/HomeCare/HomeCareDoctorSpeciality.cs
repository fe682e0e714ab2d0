/*
 * Holds one home-care speciality with an id, a name and an icon key. The name starts as the
 * Resource.Speciality text and the icon as "DefaultSpecialty", so a reader sees those values until
 * a setter replaces them.
 */
using Newtonsoft.Json;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;

namespace PHR_MVVM.Models.HomeCare
{
    public class HomeCareDoctorSpeciality : BaseModel
    {
        public int SpecialityId { get; set; }

        private string _SpecialityName = Resource.Speciality;
        public string SpecialityName { get { return _SpecialityName; } set { SetProperty(ref _SpecialityName, value); } }

        private string _SpecialityIcon = "DefaultSpecialty";
        public string SpecialityIcon { get { return _SpecialityIcon; } set { SetProperty(ref _SpecialityIcon, value); } }
    }
}
