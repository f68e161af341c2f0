/*
 * A rule that validates a T, with a message and an owning Validatable.
 */
namespace SelveRen.App.Core.Validation
{
    public interface IValidationRule<T>
    {
        string ValidationMessage { get; set; }
        bool Validate(T value);

        Validatable<T> Owner { get; set; }
    }

}
