namespace SelveRen.App.Core.Validation.Rules
{
    public class StringLengthValidationRule: IValidationRule<string>
    {
        private readonly int _minimumLength;
        private readonly int _maximumLength;

        public string ValidationMessage { get; set; }

        /// <summary>
        /// The original object owner of this validation. For example: A textbox that will
        /// encapsulate a validated string.
        /// </summary>
        public Validatable<string> Owner { get; set; }

        public StringLengthValidationRule(int minLength, int maxLength = int.MaxValue)
        {
            _minimumLength = minLength;
            _maximumLength = maxLength;
        }

        /// <summary>
        /// Both bounds are inclusive. For example, with 2 and 5, "ab" and "abcde" pass while "a"
        /// fails. Null always fails, and with no maximum given the upper bound is int.MaxValue.
        /// </summary>
        public bool Validate(string value)
        {
            if(value == null)
            {
                return false;
            }

            return value.Length >= _minimumLength && value.Length <= _maximumLength;
        }
    }
}
