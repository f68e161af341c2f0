namespace SelveRen.App.Core.Validation.Rules
{
    /// <summary>
    /// Passes only when the value is true, as with a checkbox that must be ticked.
    /// </summary>
    public class IsTrueValidationRule : IValidationRule<bool>
    {
        public string ValidationMessage { get; set; }

        /// <summary>
        /// The original object owner of this validation. For example: A textbox that will
        /// encapsulate a validated string.
        /// </summary>
        public Validatable<bool> Owner { get; set; }

        public bool Validate(bool value)
        {
            return value;
        }
    } 
}
