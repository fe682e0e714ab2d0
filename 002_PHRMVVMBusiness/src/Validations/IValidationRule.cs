namespace PHR_MVVM.Business.Validations
{
    /// <summary>
    /// A rule passes when Check returns true; ValidationMessage is shown when it fails.
    /// </summary>
    public interface IValidationRule<T>
    {
        string ValidationMessage { get; }

        bool Check(T value);
    }
}
