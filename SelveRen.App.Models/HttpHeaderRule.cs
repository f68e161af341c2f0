/*
 * Groups three strings, AuthorityOfInterest, HeaderName and HeaderValue, that make up one HTTP
 * header rule.
 */
namespace SelveRen.App.Models
{
    public class HttpHeaderRule
    {
        public string AuthorityOfInterest { get; set; }

        public string HeaderName { get; set; }

        public string HeaderValue { get; set; }
    }
}
