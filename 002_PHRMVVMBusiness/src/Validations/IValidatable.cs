/*
 * A contract that pairs a stored IsValid flag with a Validate method that returns the outcome.
 */
namespace PHR_MVVM.Business.Validations
{
    public interface IValidatable<T>
    {
        bool IsValid { get; set; }

        bool Validate();
    }
}
