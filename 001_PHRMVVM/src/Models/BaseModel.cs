/*
 * Common base for bindable models; it adds nothing to Prism's BindableBase.
 */
using Prism.Mvvm;

namespace PHR_MVVM.Models
{
    public class BaseModel : BindableBase
    {
    }
}
