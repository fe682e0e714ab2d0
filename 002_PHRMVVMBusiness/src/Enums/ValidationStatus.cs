/*
 * An enum with a single member, None, which has the value 0, the default of the type.
 */
namespace PHR_MVVM.Business.Enums
{
    public enum ValidationStatus
    {
        None
    }
}
