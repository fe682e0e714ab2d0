/*
 * One country lookup entry holding an ID, a display name and a code.
 */
using PHR_MVVM.Models;

namespace PHR_MVVM.Models.Profile
{
    public class SLKP_CountryUIModel : BaseModel
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
    }
}
