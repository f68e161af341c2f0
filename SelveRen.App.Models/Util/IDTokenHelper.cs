/*
 * Reads the payload of a three-part, dot-separated ID token by base64url-decoding the middle part
 * and deserializing the JSON into the caller's type.
 */
using SelveRen.App.Models.Exceptions;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Text;

namespace SelveRen.App.Models.Util
{
    public static class IDTokenHelper
    {
        public static T GetPayloadAs<T>(this string idToken)
        {
            var parts = idToken.Split('.');
            // Anything other than exactly three parts throws InvalidIdTokenException.
            if (parts.Length != 3)
            {
                throw new InvalidIdTokenException("Given ID Token should have 3 parts");
            }
            
            var payload = Base64UrlDecode(parts[1]);
            return JsonConvert.DeserializeObject<T>(payload);
        }

        private static string Base64UrlDecode(string s)
        {
            s = s.Replace('-', '+').Replace('_', '/');
            // Restores the stripped padding: a 22-character segment gains two '=' and 23 gains
            // one; 21 gains three, which FromBase64String rejects.
            s = s.PadRight(s.Length + (4 - s.Length % 4) % 4, '=');

            var bytes = Convert.FromBase64String(s);
            return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
        }
    }
}
