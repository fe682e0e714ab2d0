/*
 * Bindable duration unit entry holding an id and a name.
 */
using Prism.Mvvm;

namespace PHR_MVVM.Models
{
    public class DurationUnitModel : BindableBase
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
