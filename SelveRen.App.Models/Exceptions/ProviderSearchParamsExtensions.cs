/*
 * Turns a ProviderSearchParams object into query-string pairs by reading its public properties
 * through reflection, keyed by property name.
 */
using System;
using System.Collections.Generic;
using SelveRen.App.Models.Service;

namespace SelveRen.App.Models.Exceptions
{
    public static class ProviderSearchParamsExtensions
    {
        public static Dictionary<string, string> ToQueryParams(this ProviderSearchParams psp)
        {
            // A null input yields null, not an empty dictionary.
            if (psp == null)
            {
                return null;
            }

            var result = new Dictionary<string, string>();
            var properties = psp.GetType().GetProperties();
            foreach (var property in properties)
            {
                string name = property.Name;
                // Values are rendered with ToString, so numbers and dates follow the current
                // culture.
                string val = property.GetValue(psp)?.ToString();
                // A property whose value is null or renders as an empty string is left out
                // entirely.
                if (!String.IsNullOrEmpty(val))
                {
                    result[name] = val;
                }
            }

            return result;
        }
    }
}
