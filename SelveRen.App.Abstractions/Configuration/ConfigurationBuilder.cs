/*
 * Collects key/value pairs into one dictionary and wraps that dictionary in a Configuration when
 * Build is called.
 */
using System.Collections.Generic;

namespace SelveRen.App.Abstractions.Configuration
{
    public class ConfigurationBuilder : IConfigurationBuilder
    {
        private readonly Dictionary<string, string> _configurations;

        public ConfigurationBuilder()
        {
            _configurations = new Dictionary<string, string>();
        }

        public void Add(string key, string value)
        {
            // Uses indexer assignment rather than Dictionary.Add, so adding a duplicate key
            // replaces its value instead of throwing.
            _configurations[key] = value;
        }

        public void Add(Dictionary<string, string> configurations)
        {
            foreach (var config in configurations)
            {
                Add(config.Key, config.Value);
            }
        }

        public IConfiguration Build()
        {
            // The builder's own dictionary is passed along, not copied, so any Add after Build
            // also changes every configuration built from it.
            return new Configuration(_configurations);
        }
    }
}
