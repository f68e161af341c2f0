/*
 * Exposes configuration lookup by key; the Configuration implementation throws on unknown keys.
 */
namespace SelveRen.App.Abstractions.Configuration
{
    public interface IConfiguration
    {
        string GetString(string key);
    }
}
