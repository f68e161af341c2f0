/*
 * Builds a name field with a required rule and a letters-and-spaces pattern rule, then checks when
 * its errors start to show and how they follow each edit.
 */
using SelveRen.App.Core.Validation;
using SelveRen.App.Core.Validation.Rules;
using Xunit;

namespace SelveRen.App.Tests.Core
{
    /// <summary>
    /// The rules of the contact form's fields, through Validatable as the form uses them.
    /// </summary>
    public class ValidationRulesTests
    {
        private static Validatable<string> NameField()
        {
            var field = new Validatable<string>();
            field.AddRule(new RequiredValidationRule<string> { ValidationMessage = "First name is required" });
            field.AddRule(new RegExValidationRule<string>("^[a-zA-Z ]+$") { ValidationMessage = "Only letters are allowed" });
            return field;
        }

        [Fact]
        public void AnUntouchedFieldShowsNoErrorsUntilValidatedThenFollowsEachEdit()
        {
            var field = NameField();
            // Setting a value before the first Validate call shows no errors, even though the
            // value breaks the pattern.
            field.Value = "Ann2";
            Assert.Empty(field.Errors);

            Assert.False(field.Validate());
            Assert.Equal(new[] { "Only letters are allowed" }, field.Errors);

            // After Validate, each edit runs the rules again. "   " matches the pattern, since
            // spaces are allowed, but fails the required rule, so only the required message shows.
            field.Value = "   ";
            Assert.Equal(new[] { "First name is required" }, field.Errors);

            field.Value = "Ann Lee";
            Assert.True(field.IsValid);
            Assert.Empty(field.Errors);
        }
    }
}
