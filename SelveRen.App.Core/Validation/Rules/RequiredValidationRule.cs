/*
 * Fails on null and on strings that are empty or only whitespace; any other non-null value passes,
 * including empty collections.
 */
namespace SelveRen.App.Core.Validation.Rules
{
    public class RequiredValidationRule<T>: IValidationRule<T>
        where T : class
    {
        public string ValidationMessage { get; set; }

        public Validatable<T> Owner { get; set; }

        public bool Validate(T value)
        {
            if(value == null)
            {
                return false;
            }

            if(value is string str)
            {
                return !string.IsNullOrWhiteSpace(str);
            }

            return true;
        }
    }
}
