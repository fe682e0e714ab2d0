/*
 * A lookup entry: an integer ID plus a display Name, on a BaseModel.
 */
using PHR_MVVM.Models;

namespace PHR_MVVM.Models.Profile
{
    public class LookupInstanceUIModel : BaseModel
    {
        public int ID { get; set; }
        public string Name { get; set; }

    }
}
