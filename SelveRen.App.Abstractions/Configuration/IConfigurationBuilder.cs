/*
 * Contract for adding configuration pairs one at a time or in bulk, then producing an
 * IConfiguration.
 */
using System.Collections.Generic;

namespace SelveRen.App.Abstractions.Configuration
{
    public interface IConfigurationBuilder
    {
        void Add(string key, string value);
        void Add(Dictionary<string, string> configurations);
        IConfiguration Build();
    }
}
