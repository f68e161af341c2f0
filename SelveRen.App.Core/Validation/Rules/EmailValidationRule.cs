/*
 * Checks an e-mail address against a fixed pattern through the regex rule, which ignores case and
 * lets null pass.
 */
namespace SelveRen.App.Core.Validation.Rules
{
    public class EmailValidationRule : RegExValidationRule<string>
    {
        public EmailValidationRule()
            : base(@"^(?(\"")(\""[^\""]+?\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9]{2,17}))$")
        {
        }
    }
}
