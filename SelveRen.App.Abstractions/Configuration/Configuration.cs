/*
 * Read-only lookup over a string dictionary. Asking for a key that is not present throws
 * InvalidConfigurationKeyException rather than returning null.
 */
using System.Collections.Generic;

namespace SelveRen.App.Abstractions.Configuration
{
    public class Configuration : IConfiguration
    {
        private readonly Dictionary<string, string> _configurations;
        
        public Configuration(Dictionary<string, string> configurations)
        {
            // A null argument becomes an empty dictionary, so every later GetString throws the key
            // exception instead of a null reference error.
            _configurations = configurations ?? new Dictionary<string, string>();   
        }

        public string GetString(string key)
        {
            if (!_configurations.ContainsKey(key))
            {
                throw new InvalidConfigurationKeyException(key);
            }

            return _configurations[key];
        }
    }
}
