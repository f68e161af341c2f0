/*
 * Validates a value by matching it as text against the pattern given at construction, ignoring
 * case.
 */
using System.Text.RegularExpressions;

namespace SelveRen.App.Core.Validation.Rules
{
    public class RegExValidationRule<T> : IValidationRule<T>
    {
        private readonly string _regularExpression = string.Empty;

        public RegExValidationRule(string regularExpression)
        {
            _regularExpression = regularExpression;
        }

        public string ValidationMessage { get; set; }

        public Validatable<T> Owner { get; set; }

        public bool Validate(T value)
        {
            // Null counts as valid; presence is not checked here.
            if(value == null)
            {
                return true;
            }

            // A non-string T becomes null through 'as string', and Regex.IsMatch then throws
            // ArgumentNullException.
            return Regex.IsMatch(value as string, _regularExpression, RegexOptions.IgnoreCase);
        }
    }
}
